// Prefab data of a row of the local analytics screen (Prefabs/Ui/Analytic/Item): a title and its result.
using UnityEngine;

namespace Host.Prefabs
{
    public static class AnalyticItem
    {
        [Prefab("Prefabs/Ui/Analytic/Item")]
        public static GameObject Build()
        {
            GameObject root = Host.Build.Ui("Item");
            Host.Build.Text("Title", root.transform);
            Host.Build.Text("Result", root.transform);
            return root;
        }
    }
}
