/*
 * Keeps a string-keyed dictionary of loose values, such as control state, and saves it as a
 * binary-serialized file under the user's application data folder. The indexer and the typed
 * getters read from the dictionary in memory. Load replaces the dictionary from the file, and Save
 * writes it back. Load restricts the types it will resolve to the dictionary, its entries and
 * simple values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PngGauntlet {
	class Settings {
		private static readonly string stateDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "PNGGauntlet/" );
		private static readonly string stateFilePath = Path.Combine( stateDir, "control.state" );
		private Dictionary<string, object> controlState = new Dictionary<string, object>();

		public object this[string key] {
			get {
				// A missing key reads as null, so the typed getters return null for it. A stored
				// value of another type makes their casts throw.
				return controlState.ContainsKey( key ) ? controlState[key] : null;
			}
			set {
				controlState[key] = value;
			}
		}

		// these are for when you explicitely want a typed result
		public bool? GetBool(string key) {
			return (bool?)this[key];
		}

		public int? GetInt(string key) {
			return (int?)this[key];
		}

		public string GetString(string key) {
			return (string)this[key];
		}

		public void Load() {
			if(File.Exists( stateFilePath )) {
				using(Stream s = File.OpenRead( stateFilePath )) {
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new StateBinder();

					try {
						// If the file cannot be read or holds a type the binder rejects, the error
						// is swallowed and the current dictionary is kept.
						controlState = (Dictionary<string, object>)formatter.Deserialize( s );
					} catch(Exception) { }

					s.Close();
				}
			}
		}

		public void Save() {
			if(!File.Exists( stateDir )) {
				// CreateDirectory does nothing when the folder already exists.
				Directory.CreateDirectory( stateDir );
			}

			using(Stream s = File.OpenWrite( stateFilePath )) {
				BinaryFormatter formatter = new BinaryFormatter();
				try {
					// Serialization errors are swallowed, so a failed save is silent.
					formatter.Serialize( s, controlState );
				} catch(Exception) { }
				s.Close();
			}
		}

		// only lets the state dictionary and simple values through when reading the state file
		private sealed class StateBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				// An unresolvable name gives null and falls through to the exception. Allowed
				// types are primitives, string, the dictionary, its entry array, and its default
				// string comparer.
				Type type = Type.GetType( typeName + ", " + assemblyName );
				if(type != null && (type.IsPrimitive || type == typeof( string )
					|| type == typeof( Dictionary<string, object> )
					|| type == typeof( KeyValuePair<string, object>[] )
					|| type == EqualityComparer<string>.Default.GetType())) {
					return type;
				}
				throw new SerializationException( "Unexpected type in state file: " + typeName );
			}
		}
	}
}
