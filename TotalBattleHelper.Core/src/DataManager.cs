/*
 * Reads a JSON file embedded in this assembly as a string: name "x" maps to resource
 * "TotalBattleHelper.Core.Json.x.json". If no such resource exists, GetManifestResourceStream
 * returns null and the StreamReader constructor throws.
 */
using System;
using System.IO;
using System.Reflection;

namespace TotalBattleHelper.Core
{
    public class DataManager
    {
        public static String GetJsonData(String filename)
        {
            String res = String.Empty;
            String path = "TotalBattleHelper.Core.Json." + filename + ".json";
            using (StreamReader reader = new StreamReader(typeof(DataManager).GetTypeInfo().Assembly.GetManifestResourceStream(path)))
            {
                res = reader.ReadToEnd();
            }
            return res;
        }
    }
}
