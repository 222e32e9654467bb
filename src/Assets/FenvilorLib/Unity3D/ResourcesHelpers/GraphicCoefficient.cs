/*
 * Reads the scaleCoeff value from a JSON file in Resources. It turns an asset path into a
 * Resources.Load key and returns 1 when the path has no Resources/ part or the file is missing.
 */
using System.Globalization;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.ResourcesHelpers
{
    public static class GraphicCoefficient
    {
        public const string DefaultJsonPath = "./Assets/Resources/ScalingRules.json";

        public static float GetCoefficient()
        {
            return GetCoefficient(DefaultJsonPath);
        }

        static float GetCoefficient(string jsonPath)
        {
            var indexAfterResources = jsonPath.IndexOf("Resources/");
            if (indexAfterResources < 0)
            {
                Debug.LogError("GraphicCoefficient.GetCoefficient:Insert correct path for jsonPath.");
                return 1;
            }
            // The default path leaves ScalingRules.json, whose empty directory and bare name
            // combine into the key ScalingRules.
            var jsonPathAfterResources = jsonPath.Substring(indexAfterResources + "Resources/".Length);
            var directory = Path.GetDirectoryName(jsonPathAfterResources);
            var file = Path.GetFileNameWithoutExtension(jsonPathAfterResources);
            var jsonPathForLoading = Path.Combine(directory, file).Replace(@"\", "/");
            var jsonFile = Resources.Load<TextAsset>(jsonPathForLoading);
            if (jsonFile == null)
            {
                return 1;
            }

            string json = jsonFile.text;
            var data = JSONObject.Parse(json);
            // The invariant culture makes a value such as 1.5 parse the same way on every device
            // locale.
            return float.Parse(data.GetString("scaleCoeff"), CultureInfo.InvariantCulture);
        }

    }
}
