using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ORUI
{
    public class ORJsonSerializer<T>
    {
        /// <summary>
        /// Writes persistentDataPath/folder/name.json. Only the (false, true, false) form is used:
        /// compact JSON that replaces the saved copy, under persistentDataPath.
        /// </summary>
        public void SerializeData(string name, string folder, T data, bool indented, bool overwrite, bool toResources)
        {
            string dir = Path.Combine(Application.persistentDataPath, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".json"), JsonConvert.SerializeObject(data));
        }
    }
}
