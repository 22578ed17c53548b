/*
 * Partial settings class with a public constructor and two empty handlers for setting-changing and
 * settings-saving events.
 */
namespace PngGauntlet.Properties {
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
