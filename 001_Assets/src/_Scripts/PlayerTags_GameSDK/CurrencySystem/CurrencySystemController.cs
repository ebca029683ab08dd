/*
 * Lazily created singleton: the first read of Instance builds a host object for this component,
 * instantiates the TopBannerCanvas prefab from Resources and keeps the CurrencySystemManager found
 * on that prefab in a static field for CurrencySystemManager() to return.
 */
using UnityEngine;

public class CurrencySystemController : MonoBehaviour
{
    #region CLASS_VARIABLES    
    #region CLASS_VARIABLES_USAGE
    private static CurrencySystemManager currencySystemManager;
    #endregion

    #region CLASS_VARIABLES_SINGLETON
    private static CurrencySystemController instance;
    #endregion
    #endregion

    #region CLASS_METHODS
    public CurrencySystemController() 
    {
    }

    public static CurrencySystemController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~CurrencySystemController");
                go.AddComponent<CurrencySystemController>();
                instance = go.GetComponent<CurrencySystemController>();

                GameObject obj = Instantiate(Resources.Load("Prefabs/CoinsAndGolds/TopBannerCanvas")) as GameObject;
                // The prefab root must carry CurrencySystemManager; otherwise the stored manager
                // is null.
                currencySystemManager = obj.GetComponent<CurrencySystemManager>();

                // Only the host object is kept here; the banner instance is kept across scene
                // loads by CurrencySystemManager.Awake, which calls DontDestroyOnLoad on its own
                // object.
                DontDestroyOnLoad(go);
            }
            return instance;
        }
        // Assignments are ignored, so the instance can only come from the getter.
        set { }
    }

    public CurrencySystemManager CurrencySystemManager()
    {
        return currencySystemManager;
    }
    #endregion
}
