using UnityEngine;

/// <summary>
/// The menu's two reports: "no connection" (over the main menu or the super shop) and "not enough
/// money" (over the bonus shop or the skins). Each open report is one cascade layer of the menu,
/// closed by a tap on it or by the back key.
/// </summary>
public static class ConnectReport
{
    public static bool isOpened;
    public static bool isOpenedMoney;

    private static Transform _prefab;
    private static Camera _mainMenuCam;
    private static Camera _superShopCam;
    private static tk2dTextMesh _textMesh;

    private static Transform _moneyPrefab;
    private static Camera _shopCam;
    private static Camera _skinCam;
    private static tk2dTextMesh _moneyTextMesh;

    /// <summary>
    /// Called on every load of the menu, so the reports of the new scene start closed. A tap on the
    /// report only leaves the menu layer here: MenuController hides it and clears isOpened later.
    /// </summary>
    public static void Init(Transform prefab, Camera mainMenuCam, Camera superShopCam, tk2dTextMesh textMesh)
    {
        _prefab = prefab;
        _mainMenuCam = mainMenuCam;
        _superShopCam = superShopCam;
        _textMesh = textMesh;
        isOpened = false;
        _prefab.gameObject.SetActive(false);
        _prefab.GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton a) => closeLayer(false);
    }

    public static void InitMoney(Transform prefab, Camera shopCam, Camera skinCam, tk2dTextMesh textMesh)
    {
        _moneyPrefab = prefab;
        _shopCam = shopCam;
        _skinCam = skinCam;
        _moneyTextMesh = textMesh;
        isOpenedMoney = false;
        _moneyPrefab.gameObject.SetActive(false);
        _moneyPrefab.GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton a) => CloseNoMoney();
    }

    /// <summary>
    /// Ignored while the report is still marked open, so the tap that closes it cannot reopen it.
    /// </summary>
    public static void Show(string message)
    {
        if (isOpened)
        {
            return;
        }
        isOpened = true;
        MenuController.Instance.isNoConnect = true;
        MenuController.Instance.cascade++;
        open(_prefab, UIManager.isShopOpened ? _superShopCam : _mainMenuCam, _textMesh, message);
    }

    public static void ShowNoMoney(string message)
    {
        if (isOpenedMoney)
        {
            return;
        }
        isOpenedMoney = true;
        MenuController.Instance.isNoMoney = true;
        MenuController.Instance.cascade++;
        open(_moneyPrefab, ShopController.Instance.IsSkinShop ? _skinCam : _shopCam, _moneyTextMesh, message);
    }

    public static void CloseNoConnect()
    {
        isOpened = false;
        _prefab.gameObject.SetActive(false);
        closeLayer(false);
    }

    public static void CloseNoMoney()
    {
        isOpenedMoney = false;
        _moneyPrefab.gameObject.SetActive(false);
        closeLayer(true);
    }

    public static bool HasConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// The report is put in the middle of the camera's view, in front of what it shows.
    /// </summary>
    private static void open(Transform prefab, Camera cam, tk2dTextMesh textMesh, string message)
    {
        textMesh.text = message;
        textMesh.Commit();
        prefab.position = cam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)).GetPoint(1f);
        prefab.gameObject.SetActive(true);
    }

    private static void closeLayer(bool isMoney)
    {
        if (isMoney)
        {
            MenuController.Instance.isNoMoney = false;
        }
        else
        {
            MenuController.Instance.isNoConnect = false;
        }
        if (MenuController.Instance.cascade != 0)
        {
            MenuController.Instance.cascade -= 1;
        }
    }
}
