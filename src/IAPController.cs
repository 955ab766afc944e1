/*
 * Sets up Unity Purchasing with a single consumable hint product and starts Google Play Games
 * services when the object wakes. Store results come back through the IStoreListener callbacks. A
 * successful purchase flows from ProcessPurchase through updateForTransactionWithIdentifier into
 * BuyOver, which grants hints and shows a tip. Purchase and RestorePurchases depend on the
 * controller and extensions that OnInitialized stores.
 */
using UnityEngine;
using UnityEngine.Purchasing; //当用到谷歌内购页面时自动引用
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// 内购控制器...支持以下平台
/// 1.Google Play
/// 2.Mac App Store
/// 3.Apple App Store
/// </summary>
public class IAPController : MonoBehaviour, IStoreListener//内购使用的接口
{
    /// <summary>
    /// The store product id, registered as a consumable. A purchase grants hints only when its id
    /// equals this value, and Purchase maps the "buyhints" key to it.
    /// </summary>
    public static string identifier1 = "com.norvazo.lightup.hint";//产品的id
    private IStoreController controller;                                     //内购的控制器
    private static Action<bool> restoreAction;             //废弃的交易
    private IExtensionProvider extensions;     //额外的供应商
    public static IAPController s_instance;// 防止跨场景使用


    public static IAPController Instance
    {
        get
        {
            // Finds the first IAPController in the loaded scenes and caches it. While none exists
            // it stays null, and the search runs again on every access.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<IAPController>();
            }
            return s_instance;
        }
    }

    void Awake()
    {

        //初始化产品id的内部处理类
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // A consumable can be bought again and again, and each purchase reaches ProcessPurchase.
        builder.AddProduct(identifier1, ProductType.Consumable);
        // Initialization is asynchronous. The result arrives later through OnInitialized or
        // OnInitializeFailed, so controller and extensions stay unset until then.
        UnityPurchasing.Initialize(this, builder);//获得和开启商店的购买行动链接...指定好支持得平台

        //初始化谷歌游戏服务
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // Builds a default configuration, and Activate then makes Play Games the active Social
        // platform.
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    //初始化成功
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Kept for Purchase and RestorePurchases, which both use these fields.
        this.controller = controller;
        this.extensions = extensions;

        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)//配置信息
            {
                //检查产品是否生效
                var productInfo = new[]
                {
					item.metadata.localizedTitle
					, item.metadata.localizedDescription
					, item.metadata.isoCurrencyCode
					, item.metadata.localizedPrice.ToString()
					, item.metadata.localizedPriceString
                };
            }
        }
    }
    //提示初始化失败的信息
    public void OnInitializeFailed(InitializationFailureReason error)
    {

        // Only AppNotKnown is logged. The other listed reasons, and any reason not listed, pass
        // without output.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown://AppNotKnown-应用不知道了
                {
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");

                    break;
                }
            case InitializationFailureReason.NoProductsAvailable://NoProductsAvailable-没有可用的产品
                {

                    // Ignore silently (purchases are optional). 忽略(购买是可选的)。
                    break;
                }
            case InitializationFailureReason.PurchasingUnavailable://purchasingunavailble -购买禁用的
                {
                    // Ignore silently (user might have restricted Unity Purchasing on the device). 忽略(用户可能限制了Unity购买设备)。
                    break;
                }
        }
    }
    //失败的原因状态
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("Purchase failed: " + i.definition.id);
        Debug.Log(p);
    }

    /// <summary>
    /// Returning Complete tells Unity Purchasing the transaction is finished as soon as the hints
    /// are granted.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        updateForTransactionWithIdentifier(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// 交易成功后
    /// 更新记录
    /// ps: 内购商品需要在这里执行对应的方法
    /// </summary>
    /// <param name="productIdentifier"></param>
    public void updateForTransactionWithIdentifier(string productIdentifier)
    {
        // Ids other than identifier1 are ignored.
        if (productIdentifier == identifier1)
        {
            BuyOver();
        }
    }

    public void BuyOver()
    {
        // Each purchase grants 20 hints.
        TSMain.Instance.AddHintCount(20);

        TSUIController.Instance.ShowTip("BuyOverTip");
    }

    public void Purchase(string productKey)
    {
        // Only the "buyhints" key starts a purchase; any other key does nothing. The outcome
        // arrives through ProcessPurchase or OnPurchaseFailed.
        if (productKey == ("buyhints"))
        {
            controller.InitiatePurchase(identifier1);
        }
    }

    /// <summary>
    /// 回复交易
    /// </summary>
    public void RestorePurchases()
    {
        if (restoreAction == null)
        {
            // Created on the first call and reused afterwards. It ignores the restore result.
            restoreAction = result =>
            {
            };
        }
        // Requests the restore through the Apple extension obtained in OnInitialized.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(restoreAction);
    }

    /// <summary>
    /// 开启商店的购买页面
    /// </summary>
    void Start()
    {

        //内部代理类
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Repeats the product registration and initialization done in Awake.
        builder.AddProduct(identifier1, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
