/*
 * Controls the top-banner logo, swapping the banner image between a default sprite and a
 * per-country tournament sprite. The logo is animated through a slide UI system registered on the
 * banner's UIController. Awake finds the image and controller by scene path, registers the
 * "TournamentTopLogo" system and shows the default logo. ActivateTournamentTopLogo slides the logo
 * in with the country sprite, and DeactivateTournamentTopLogo restores the default after a
 * one-second delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TournamentTopLogo : MonoBehaviour {

    #region Components

    private UIController uiController;
    private TempUISystem tournamentTopLogoUI;
    private TempUISystem defaultTopLogoUI;
    #endregion

    #region Variables

    public Image tournamentTopLogoSprite;
    public Sprite defaultSprite;
    public Sprite america;
    public Sprite china;
    public Sprite denmark;
    public Sprite england;
    public Sprite france;
    public Sprite germany;
    public Sprite india;
    public Sprite indonesia;
    public Sprite japan;
    public Sprite malaysia;
    public Sprite russia;
    public Sprite singapore;
    public Sprite southKorea;
    public Sprite spain;
    public Sprite thailand;
    public Sprite vietnam;
    private System.Action completeTransitionAction;
    private float spriteChangeDelay = 1.0f;
    #endregion

    #region Awake Method

    private void Awake() {
        // Overrides any Inspector value, so the scene must contain "TopBanner/TournamentTopLogo"
        // with an Image.
        tournamentTopLogoSprite = GameObject.Find("TopBanner/TournamentTopLogo").GetComponent<Image>();
        uiController = GameObject.Find("TopBannerUIController").GetComponent<UIController>();
        InitLogoUISystem();
        SetDefaultTopLogo();
    }
    #endregion

    #region UISystem Method

    /// <summary>
    /// Slides in and out from the top with easeInOutCirc at speed 5; the image object must carry a
    /// UISystem.
    /// </summary>
    private void InitLogoUISystem() {
        tournamentTopLogoUI = new TempUISystem("TournamentTopLogo", tournamentTopLogoSprite.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeInOutCirc);
        tournamentTopLogoUI.SetSlide(SlideInDirection.TOP, SlideOutDirection.TOP);
        tournamentTopLogoUI.SetSpeed(5);
        uiController.AddUISystem(tournamentTopLogoUI);
    }
    #endregion

    #region Get Methods

    /// <summary>
    /// Country.NONE maps to the same sprite as MALAYSIA. Any country without a case returns null,
    /// which SetTournamentTopLogo assigns as it is.
    /// </summary>
    public Sprite GetTopLogo(Country _country) {
        switch (_country) {
            case Country.NONE:
                return malaysia;
            case Country.USA:
                return america;
            case Country.CHINA:
                return china;
            case Country.DENMARK:
                return denmark;
            case Country.ENGLAND:
                return england;
            case Country.FRANCE:
                return france;
            case Country.GERMANY:
                return germany;
            case Country.INDIA:
                return india;
            case Country.INDONESIA:
                return indonesia;
            case Country.JAPAN:
                return japan;
            case Country.MALAYSIA:
                return malaysia;
            case Country.RUSSIA:
                return russia;
            case Country.SINGAPORE:
                return singapore;
            case Country.SOUTHKOREA:
                return southKorea;
            case Country.SPAIN:
                return spain;
            case Country.THAILAND:
                return thailand;
            case Country.VIETNAM:
                return vietnam;
        }
        return null;
    }
    #endregion

    #region ActivateTournamentTopLogo

    /// <summary>
    /// The TALVIRIO version loads its logo from Resources and resizes the image to the sprite's
    /// native size. Other versions use defaultSprite at the current size.
    /// </summary>
    public void SetDefaultTopLogo() {
        if (DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO) {
            tournamentTopLogoSprite.sprite = Resources.Load("ExtraPack/Talvirio/Logo/logo-small", typeof(Sprite)) as Sprite;
            tournamentTopLogoSprite.SetNativeSize();
        } else {
            tournamentTopLogoSprite.sprite = defaultSprite;
        }
    }

    public void SetTournamentTopLogo(Country _country) {
        tournamentTopLogoSprite.sprite = GetTopLogo(_country);
    }

    /// <summary>
    /// The sprite is set in the same call that starts the slide, so the country logo is what slides
    /// in.
    /// </summary>
    public void ActivateTournamentTopLogo(Country _country) {
        uiController.ActivateUI(true, "TournamentTopLogo");
        SetTournamentTopLogo(_country);
    }
    #endregion

    #region DeactivateTournamentTopLogo

    /// <summary>
    /// Stopping before restarting means repeated calls restart the one-second wait instead of
    /// stacking timers. Stopping by name works only because the coroutine is also started by name.
    /// </summary>
    public void DeactivateTournamentTopLogo() {
        StopCoroutine("SetDefaultLogo");
        StartCoroutine("SetDefaultLogo");
    }

    private IEnumerator SetDefaultLogo() {
        yield return new WaitForSeconds(spriteChangeDelay);
        SetDefaultTopLogo();
    }
    #endregion

    #region Transition Method

    /// <summary>
    /// Restores the default logo, clears the controller's completion handlers, then runs
    /// completeTransitionAction if set.
    /// </summary>
    public void OnUpTransitionComplete() {
        SetDefaultTopLogo();
        uiController.ClearOnCompleteTrasition();
        if (completeTransitionAction != null) {
            completeTransitionAction();
        }
    }

    /// <summary>
    /// Removes itself from OnCompleteTransition before reactivating, so each subscription shows the
    /// logo once.
    /// </summary>
    private void ReactivateTopLogo() {
        uiController.OnCompleteTransition -= ReactivateTopLogo;
        uiController.ActivateUI(true, "TournamentTopLogo");
    }

    public void OnDownTransitionComplete() {
        uiController.ClearOnCompleteTrasition();
        if (completeTransitionAction != null) {
            completeTransitionAction();
        }
    }
    #endregion
}
