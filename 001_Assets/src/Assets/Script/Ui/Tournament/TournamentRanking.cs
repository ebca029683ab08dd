/*
 * Holds one row of the tournament ranking list. Awake caches the rank, player and point Text
 * children, SetRanking writes strings into them, and the getters read them back. HighlightPlayer
 * lays a highlight bar over the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentRanking : MonoBehaviour {

    #region Components

    public GameObject highlightPrefab;

    private Text rank;
    private Text playerName;
    private Text jsPoint;
    #endregion

    #region Awake Method

    private void Awake() {
        rank = transform.FindChild("RankTxt").GetComponent<Text>();
        playerName = transform.FindChild("PlayerTxt").GetComponent<Text>();
        jsPoint = transform.FindChild("PointTxt").GetComponent<Text>();
    }

    #endregion

    #region Set Methods

    public void SetRanking(string _rank, string _player, string _point) {
        rank.text = _rank;
        playerName.text = _player;
        jsPoint.text = _point;
    }

    /// <summary>
    /// The bar is parented to this row and reset to its local origin, with no rotation and unit
    /// scale, so it lines up with the row.
    /// </summary>
    public void HighlightPlayer() {
        GameObject newBar = Instantiate(highlightPrefab) as GameObject;
        newBar.transform.SetParent(transform);
        newBar.transform.localPosition = Vector3.zero;
        newBar.transform.localRotation = Quaternion.identity;
        newBar.transform.localScale = new Vector3(1, 1, 1);
    }
    #endregion

    #region Get Methods

    /// <summary>
    /// Parses the displayed text: "3" gives 3, and text that is not an integer makes Int32.Parse
    /// throw.
    /// </summary>
    public int GetRanking() {
        return System.Int32.Parse(rank.text);
    }

    public string GetPlayer() {
        return playerName.text;
    }

    public int GetJSPoint() {
        return System.Int32.Parse(jsPoint.text);
    }
    #endregion
}
