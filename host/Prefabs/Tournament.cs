// Prefab data of the tournament screen's rows: a competitor panel (two players of the bracket)
// and a ranking row (rank, player, JS points), which the tournament scene fills its lists with.
using UnityEngine;

namespace Host.Prefabs
{
    public static class Tournament
    {
        [Prefab("Prefabs/Ui/Tournament/CompetitorPanel")]
        public static GameObject CompetitorPanel()
        {
            GameObject root = Host.Build.Ui("CompetitorPanel");
            root.AddComponent<TournamentCompetitor>();
            return root;
        }

        [Prefab("Prefabs/Ui/Tournament/RankingRow")]
        public static GameObject RankingRow()
        {
            GameObject root = Host.Build.Image("RankingRow", null).gameObject;
            foreach (string text in new[] { "RankTxt", "PlayerTxt", "PointTxt" }) Host.Build.Text(text, root.transform);
            root.AddComponent<TournamentRanking>().highlightPrefab = Host.Build.Image("Highlight", null).gameObject;
            return root;
        }
    }
}
