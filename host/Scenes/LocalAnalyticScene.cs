// Scene data of the local analytics screen (LocalAnalyticScene): the scroll area whose item list
// AnalyticResult fills with the logged counts and session averages, and the delete-all and menu buttons.
using UnityEngine;

namespace Host.Scenes
{
    public static class LocalAnalyticScene
    {
        [Scene("LocalAnalyticScene")]
        public static void Build()
        {
            Host.Build.UiCamera();
            GameObject canvas = Host.Build.Canvas("Canvas");
            Host.Build.Ui("ScrollItem", Host.Build.Ui("ScrollArea", canvas.transform).transform);
            AnalyticResult result = canvas.AddComponent<AnalyticResult>();
            Host.Build.Button("BtnDeleteAll", canvas.transform, result.DeleteAllPreferences);
            Host.Build.Button("BtnMainMenu", canvas.transform, result.GoToMenu);
        }
    }
}
