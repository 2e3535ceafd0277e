// Stand-in for SaveGameFree (BayatGames.SaveGameFree): each identifier is a JSON file, written by
// JsonUtility's rule, in persistentDataPath.
using System.IO;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static void Save<T>(string identifier, T obj) => File.WriteAllText(PathOf(identifier), JsonUtility.ToJson(obj));
        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

        public static T Load<T>(string identifier, T defaultValue)
            => Exists(identifier) ? JsonUtility.FromJson<T>(File.ReadAllText(PathOf(identifier))) : defaultValue;

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);
    }
}
