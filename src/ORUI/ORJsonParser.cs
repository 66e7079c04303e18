using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ORUI
{
    /// <summary>
    /// One T per JSON file under Resources/folder, each read from its saved copy under
    /// persistentDataPath/folder when there is one.
    /// </summary>
    public class ORJsonParser<T>
    {
        string folder;

        public ORJsonParser(string folder)
        {
            this.folder = folder;
        }

        public List<T> ParseJsonData(bool bundledOnly)
        {
            List<T> result = new List<T>();
            foreach (TextAsset asset in Resources.LoadAll<TextAsset>(folder))
            {
                string saved = Path.Combine(Application.persistentDataPath, folder, asset.name + ".json");
                result.Add(JsonConvert.DeserializeObject<T>(!bundledOnly && File.Exists(saved) ? File.ReadAllText(saved) : asset.text));
            }
            return result;
        }
    }
}
