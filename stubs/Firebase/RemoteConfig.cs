// Stands in for Firebase Remote Config (Firebase.RemoteConfig): the values published on the
// Firebase console. None is published here, so every key answers the static empty value and the
// game keeps its built-in defaults. A test may publish a value with SetRemoteValue; Engine.Reset
// withdraws them all.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Firebase.RemoteConfig
{
    public enum ValueSource
    {
        StaticValue,
        DefaultValue,
        RemoteValue
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
        public ValueSource Source { get; internal set; }
    }

    public class FirebaseRemoteConfig
    {
        public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();

        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        FirebaseRemoteConfig()
        {
            Engine.Resetting += () => values.Clear();
        }

        public ConfigValue GetValue(string key)
        {
            string value;
            if (values.TryGetValue(key, out value))
            {
                return new ConfigValue { StringValue = value, Source = ValueSource.RemoteValue };
            }
            return new ConfigValue { StringValue = string.Empty, Source = ValueSource.StaticValue };
        }

        /// For tests only: publishes value under key, or withdraws it when value is null.
        public void SetRemoteValue(string key, string value)
        {
            if (value == null)
            {
                values.Remove(key);
            }
            else
            {
                values[key] = value;
            }
        }
    }
}
