/*
 * Drives Google Play in-app billing as a per-frame state machine. A public entry call (purchase,
 * resume, consume or product list) checks the bundle id, records the job in processType and resets
 * state. Update then copies the listener's latest event and advances processSeq, usually one step
 * per frame: store init, inventory query, price check, consuming a still-owned purchase if needed,
 * then the purchase. Requests go out through GoogleIAB, and results come back as events on
 * GoogleIABEventListener, which OnEnable and OnDisable start and stop. Progress and the receipt
 * are persisted in SaveDataPayment, and a job ends in FINISH or CheckStore_Reachable; both report
 * its error code to ErrorManager and return to idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaymentControlManager : Singleton<PaymentControlManager>
{
    /// <summary>
    /// Job kinds. NONE means idle, and MAX only sizes detail_error_code so that each job kind has
    /// its own error slot.
    /// </summary>
    public enum TYPE
    {
        NONE,
        PURCHASE,
        RESUME_PURCHASE,
        GET_PRODUCT_LIST,
        CONSUME,
        MAX,
    }

    // レシート送信がTYPEによって違う場合
    public TYPE sendReceiptType { get; set; }
  
    /// <summary>
    /// CheckBundleId compares the running app's bundle identifier with this value, and no job
    /// starts unless they are equal.
    /// </summary>
    private const string kCanPaymentBundleId = "example.game.app";
    /// <summary>
    /// Number of consume attempts during a purchase or resume after which CONSUME_NG is recorded;
    /// the retries carry on past it.
    /// </summary>
    public const int kIllegalReceiptRetryMax = 5;

    /// <summary>
    /// These values are written into the running job's detail_error_code slot and handed to
    /// ErrorManager when the job ends.
    /// </summary>
    public enum ERROR_CODE
    {
        MAKE_PAYMENT_NG = 5420,            // アプリ課金初期化エラー
        GET_PRODUCT_LIST_NG = 5421,        // アプリ課金商品リスト取得エラー
        CHECK_PRICE_NG = 5422,             // アプリ課金商品価格チェックエラー
        PURCHASE_NG = 5423,                // アプリ課金商品購入エラー
        PURCHASE_CANCEL = 5424,            // アプリ課金商品購入キャンセル
        GET_CONSUME_NG = 5425,             // アプリ課金在庫チェックエラー
        CONSUME_NG = 5426,                 // アプリ課金在庫クリアエラー
        NOT_REACHABLE_GENERAL=5427,        // 課金以外の通信でのネットワーク未復帰エラー
        NOT_REACHABLE_PURCHASE=5428,       // 課金批准待ち時での通信でのネットワーク未復帰エラー
        ITEM_NUM_NOT_ADD = 5429,           //UR保存種は１どまり
        ILLEGAL_RECEIPT_RETRY_OVER = 5430, //不正幹事のレシート送信リトライ回数オーバー
        BUNDLE_ID_NG = 5499,
    }

    /// <summary>
    /// Steps of ProcessControl. A *_BEGIN step issues a store call, a *_WAIT step polls
    /// paymentEvent each frame, the *_OK steps pick the next step, and FINISH reports the result
    /// and returns to NONE.
    /// </summary>
    private enum SEQ
    {
        NONE,

        INIT,
        CHECK_BEGIN,
        CHECK_WAIT,
        CHECK_OK,
        GET_PRODUCT_LIST_BEGIN,
        GET_PRODUCT_LIST_WAIT,
        GET_PRODUCT_LIST_OK,

        PURCHASE_BEGIN,
        PURCHASE_WAIT,
        PURCHASE_OK,
        PURCHASE_NG,
        PURCHASE_CANCEL,

        CONSUME_BEGIN,
        CONSUME_WAIT,
        CONSUME_OK,

        GET_SAVED_ALL_TRANSACTION_BEGIN,
        GET_SAVED_ALL_TRANSACTION_WAIT,
        GET_SAVED_ALL_TRANSACTION_OK,
        GET_SAVED_ALL_TRANSACTION_NG,

        FINISH,
    }
    /// <summary>
    /// Set instead of an error code when the network drops while a purchase result is awaited, and
    /// read through IsNotReachableInPurchase; the job's error slot is left unchanged in that case.
    /// </summary>
    private bool isNotReachableInPurchase = false;
    // セーブデータ
    public SaveDataPayment saveData;
    // 今やってることをセット
    private TYPE processType;
    // 課金進捗
    private SEQ processSeq;

    // 課金イベント
    private PaymentControl.EVENT paymentEvent;

    // パラメータ
    private int[] detail_error_code;
    /// <summary>
    /// The id passed to PurchaseProcess or ConsumeProcess. INIT copies it into tempProductId.
    /// </summary>
    private string purchaseProductId;
    /// <summary>
    /// The id that the store calls act on. It is null for a product-list job, which means every
    /// product is queried, and Process_GetProductListOK replaces it with saveData.productId.
    /// </summary>
    private string tempProductId;
    /// <summary>
    /// Counts consume attempts. It goes up at each CONSUME_BEGIN and is reset to 0 before consuming
    /// starts and on CONSUME_OK.
    /// </summary>
    private int consumeNum;
    [HideInInspector]
    public bool isGlobalPaymentMode;
    [HideInInspector]
    public bool isResumeMode;
    /// <summary>
    /// Last Time.realtimeSinceStartup sample. Because that clock is real time, the resume timer
    /// ignores Time.timeScale.
    /// </summary>
    private float beforeTime;
    /// <summary>
    /// Real seconds a resume job has waited with no owned purchases. It is compared against
    /// kResumeWaitTime.
    /// </summary>
    private float resumeWaitTime;
    private float failedWaitTime;
    private float failedLimitTime;
    const float kPurchaseWaitTime = 60.0f;
    const float kResumeWaitTime = 5.0f;
    const float kFailedWaitTime_SuccessPast = 2.0f;
    const float kFailedWaitTime = 8.0f;
    bool isFailedWait;

    /// <summary>
    /// Source of store results. Update copies its paymentEvent every frame, and its sku list,
    /// purchase list, purchase and signature are read when the matching events arrive.
    /// </summary>
    private GoogleIABEventListener eventListener = new GoogleIABEventListener();

    // 結果
    private GooglePurchase googlepurchase;
    private string googlesignature;
    /// <summary>
    /// Product details from the last inventory query. CheckPrice takes the store prices from this
    /// list.
    /// </summary>
    private List<GoogleSkuInfo> qi_success_skus;
    /// <summary>
    /// Purchases that the same query reports as still owned. A match on the current product id must
    /// be consumed before buying again.
    /// </summary>
    private List<GooglePurchase> qi_success_googlepurchase;

    void OnApplicationPause(bool pauseStatus)
    {
        // 復帰
        if (pauseStatus == false)
        {
            failedWaitTime = 0;
        }
    }

    //***************************************************************
    // 初期設定
    //***************************************************************
    private void Start()
    {
        // One slot per TYPE value below MAX, indexed by (int)type.
        detail_error_code = new int[(int)TYPE.MAX];
        ErrorCodeInit();

        // セーブデータをセット
        Load();
    }

    private void OnEnable()
    {
        eventListener.Initial();
    }
    private void OnDisable()
    {
        eventListener.Final();
    }

    //***************************************************************
    // メインプロセス
    //***************************************************************
    private void Update()
    {
        // The event is copied once, before ProcessControl runs, so every step in the same frame
        // sees the same value. A value written into the listener, as Store_GetSavedTransaction
        // does, is seen on the next frame.
        paymentEvent = eventListener.paymentEvent;

        // Nothing runs while processType is NONE. The public *Process methods are what start a
        // job.
        if (processType != TYPE.NONE)
        {
            ProcessControl();
        }
    }

    //***************************************************************
    // エラーコード関数
    //***************************************************************
    private void ErrorCodeInit()
    {
        // エラーコード
        for (int i = 0; i < detail_error_code.Length; i++)
        {
            // Every slot holds 2000 unless a step records a specific ERROR_CODE.
            detail_error_code[i] = 2000;

        }
    }
    private void SetErrorCodeInPaymentContolManager(TYPE type, int error_code)
    {
        detail_error_code[(int)type] = error_code;
    }
    private void SetErrorCodeToErrorManager(TYPE type)
    {
        WEBAPI_TYPE webapi_type = WEBAPI_TYPE.NONE;
        // Purchase, resume and consume report under SHOP_PURCHASE and the product list under
        // SHOP_LIST. Any other type keeps WEBAPI_TYPE.NONE.
        switch (type)
        {
            case TYPE.PURCHASE:
            case TYPE.RESUME_PURCHASE:
            case TYPE.CONSUME:
                webapi_type = WEBAPI_TYPE.SHOP_PURCHASE;
                break;
            case TYPE.GET_PRODUCT_LIST:
                webapi_type = WEBAPI_TYPE.SHOP_LIST;
                break;
            default:
                break;
        }
        Singleton<ErrorManager>.Instance.SetErrorType(webapi_type, detail_error_code[(int)type]);
    }

    /// <summary>
    /// Shared reset at every job start: it clears all error slots and the offline-in-purchase flag
    /// and moves to INIT. Because callers set processType first, starting a job while another runs
    /// restarts the sequence from INIT with the new type.
    /// </summary>
    private void CommonProcessInit()
    {
        ErrorCodeInit();
        isNotReachableInPurchase = false;
        processSeq = SEQ.INIT;

        isFailedWait = false;
        failedWaitTime = 0;
        failedLimitTime = kFailedWaitTime;
    }

    //***************************************************************
    // 外部から呼ばれる処理
    //***************************************************************
    public void PurchaseProcess(string productId)
    {
        Log("PurchaseProcess");
        // With a different bundle id nothing starts, and processType keeps its previous value.
        if (CheckBundleId())
        {
            purchaseProductId = productId;

            processType = TYPE.PURCHASE;

            CommonProcessInit();
        }
    }

    public void GetProductListProcess()
    {
        Log("GetProductListProcess");
        if (CheckBundleId())
        {
            // All items are hidden first. Store_ProductListDataUpdate later shows each item only
            // if its price matches the store's price.
            var shopItems = Singleton<ShopDataManager>.Instance.AllShopItems;
            for (int i = 0; i < shopItems.Count; i++)
                shopItems[i].IsViewList = false;

            processType = TYPE.GET_PRODUCT_LIST;

            CommonProcessInit();
        }
        else
        {
            // bundleが違う場合は価格はない前提
            var shopItems = Singleton<ShopDataManager>.Instance.AllShopItems;
            for (int i = 0; i < shopItems.Count; i++)
                shopItems[i].IsViewList = true;
        }
    }

    public void ConsumeProcess(string productId)
    {
        Log("ConsumeProcess");
        if (CheckBundleId())
        {
            purchaseProductId = productId;
            processType = TYPE.CONSUME;

            CommonProcessInit();
        }
    }

    public void ResumePurchaseProcess()
    {
        Log("ResumePurchaseProcess");
        if (CheckBundleId())
        {
            processType = TYPE.RESUME_PURCHASE;

            CommonProcessInit();
        }
    }

    public bool IsActive()
    {
        return processType!=TYPE.NONE;
    }

    public bool IsNotReachableInPurchase()
    {
        return isNotReachableInPurchase;
    }

    public bool CheckBundleId()
    {
        if (GlobalDataManager.GetBundleIdentifier() == kCanPaymentBundleId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records BUNDLE_ID_NG for the given type and reports it at once, outside the state machine.
    /// processType is set only so the error helpers pick the right slot and web API type; then both
    /// fields go back to idle, which also ends any job in progress.
    /// </summary>
    public void BundleError(TYPE type)
    {
        processType = type;
        SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.BUNDLE_ID_NG);
        SetErrorCodeToErrorManager(processType);

        processType = TYPE.NONE;
        processSeq = SEQ.NONE;
    }

    /// <summary>
    /// Keeps only the digit characters, in their original order, and parses them. For example,
    /// "¥1,200" becomes "1200" (1200), and "$0.99" becomes "099" (99), so separators and decimal
    /// points are dropped rather than read. A string with no digits leaves an empty string that
    /// int.Parse rejects with FormatException, and digits worth more than 2147483647 overflow.
    /// </summary>
    private int StringPriceConvertToIntPrice(string string_price)
    {
        string int_price_string = string.Empty;

        int digit_num = 0;
        List<int> index_list = new List<int>();
        int i = 0;
        int index_num = 0;

        char digit;

        // 構成する文字数から数字の文字数を調べる
        for (i = 0; i < string_price.Length; i++)
        {
            digit = string_price[i];
            if (char.IsDigit(digit))
            {
                digit_num++;
                index_list.Add(i);
            }
        }

        // 必要な数だけchar配列を作成
        char[] charArray = new char[digit_num];

        // 入れる
        for (i = 0; i < string_price.Length; i++)
        {
            if (index_list.Count > 0)
            {
                if (index_list[0] == i)
                {
                    charArray[index_num] = string_price[i];
                    index_num++;

                    index_list.RemoveAt(0);
                }
                else
                {
                    // 数字でないので無視
                }
            }
            else
            {
                // 数字は終わったので無視
            }

        }

        int_price_string = string.Empty;
        int_price_string = new string(charArray);

        int int_price = int.Parse(int_price_string);

        return int_price;
    }

    /// <summary>
    /// Returns true only when a shop item exists for pID and its server Price equals the
    /// digit-extracted store price for that SKU. A SKU missing from qi_success_skus leaves the
    /// store price at 0, so it matches only a server price of 0. For example, Price 1200 with
    /// "¥1,200" gives true, and with "¥1,300" gives false.
    /// </summary>
    bool CheckPrice(string pID)
    {
        ShopItem shopItem = Singleton <ShopDataManager>.Instance.GetShopItemFromProductId(pID);
        if( shopItem == null)
            return false;
        int server_price = shopItem.Price;

        int google_store_price = 0;
        if (qi_success_skus != null)
        {
            for (int i = 0; i < qi_success_skus.Count; i++)
            {
                if (qi_success_skus[i].productId == pID)
                {
                    google_store_price = StringPriceConvertToIntPrice(qi_success_skus[i].price);
                    break;
                }
            }
        }
        Log(server_price.ToString() + " == " + google_store_price.ToString());

        return (server_price == google_store_price);
    }

    /// <summary>
    /// Falls back to a new SaveDataPayment when nothing is stored, so saveData is non-null
    /// afterwards.
    /// </summary>
    public void Load()
    {
        // セーブデータをセット
        saveData = Singleton<PlayerDataManager>.Instance.LoadSerializeData<SaveDataPayment>();

        if(saveData == null)
            saveData = new SaveDataPayment();
    }
    /// <summary>
    /// Writes the whole saveData object. The purchase steps call it right after changing flags, so
    /// each change is stored before the next store call.
    /// </summary>
    public void Save()
    {
        Singleton<PlayerDataManager>.Instance.SaveSerializeData<SaveDataPayment>(saveData);
    }


    //***************************************************************
    // 課金進捗メイン
    //***************************************************************
    public void ProcessControl()
    {
        // Checked before the switch on every frame. Losing the network in any step except FINISH
        // jumps to FINISH, and the switch below runs that step in the same frame. While a purchase
        // result is awaited, only isNotReachableInPurchase is set; in any other step
        // NOT_REACHABLE_GENERAL is recorded.
        if (processSeq != SEQ.FINISH && Application.internetReachability==NetworkReachability.NotReachable)
        {
            if (processSeq == SEQ.PURCHASE_WAIT || processSeq == SEQ.GET_SAVED_ALL_TRANSACTION_WAIT)
            {
                isNotReachableInPurchase = true;
            }
            else
            {

                SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.NOT_REACHABLE_GENERAL);
            }
            processSeq = SEQ.FINISH;
        }
        


        switch ( processSeq)
        {

            // 初期化
            // チェック開始をセット
            case SEQ.INIT:
                processSeq = SEQ.CHECK_BEGIN;

                Log("processType=" + processType.ToString());

                // Product-specific jobs carry their product id forward. A product-list job uses
                // null, which makes Store_GetProductList query every shop product.
                switch (processType)
                {
                    case TYPE.PURCHASE:
                    case TYPE.RESUME_PURCHASE:
                    case TYPE.CONSUME:

                        tempProductId = purchaseProductId;
                        break;

                    default:
                        tempProductId = null;
                        break;
                }

                break;

            // 課金システムチェック開始
            case SEQ.CHECK_BEGIN:
                Log("SEQ." + processSeq);
                // The sequence moves to *_WAIT before the store call, so a reset to NONE made by
                // CheckStore_Reachable inside the call is not overwritten, and that check sees the
                // waiting step.
                processSeq = SEQ.CHECK_WAIT;

                Store_CheckPayment();
                break;

            // 課金システムチェック終了待ち
            // EVENT.CHECK_OK ならSEQ.CHECK_OKにいく
            case SEQ.CHECK_WAIT:
                // Each WAIT step polls the copied event every frame, and any other event value
                // leaves the step waiting.
                if (paymentEvent == PaymentControl.EVENT.CHECK_OK)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    processSeq = SEQ.CHECK_OK;
                }
                else if (paymentEvent == PaymentControl.EVENT.CHECK_NG)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    processSeq = SEQ.FINISH;
                    SetErrorCodeInPaymentContolManager(processType,(int)ERROR_CODE.MAKE_PAYMENT_NG);
                }
                break;

            // 課金システムチェック成功
            // SEQ.GET_PRODUCT_LIST_BEGINにいく
            case SEQ.CHECK_OK:
                Log("SEQ." + processSeq);

                processSeq = SEQ.GET_PRODUCT_LIST_BEGIN;
                break;

            // 商品リスト取得開始
            case SEQ.GET_PRODUCT_LIST_BEGIN:
                Log("SEQ." + processSeq);
                processSeq = SEQ.GET_PRODUCT_LIST_WAIT;

                Store_GetProductList(tempProductId);
                break;

            // 商品リスト取得開始待ち
            case SEQ.GET_PRODUCT_LIST_WAIT:
                if (paymentEvent == PaymentControl.EVENT.GET_PRODUCT_LIST_OK)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    processSeq = SEQ.GET_PRODUCT_LIST_OK;
                    // Starts the resume timer that Process_GetProductListOK accumulates.
                    resumeWaitTime = 0;
                    beforeTime = Time.realtimeSinceStartup;
                }
                else if (paymentEvent == PaymentControl.EVENT.GET_PRODUCT_LIST_NG)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    processSeq = SEQ.FINISH;
                    SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.GET_PRODUCT_LIST_NG);
                }                
                break;

            // 商品リスト取得成功
            // 価値値段チェック成功
            // ↓この辺の処理を行いSEQ.PURCHASE_BEGINに行く
            // SEQ.PURCHASE_BEGIN
            case SEQ.GET_PRODUCT_LIST_OK:
                Log("SEQ." + processSeq);

                // This method runs again every frame while the sequence stays at
                // GET_PRODUCT_LIST_OK, and only some of its branches move the sequence on.
                Process_GetProductListOK();
                break;

            // 消費処理開始
            case SEQ.CONSUME_BEGIN:
                Log("SEQ." + processSeq);
                processSeq = SEQ.CONSUME_WAIT;

                Store_ConsumeProduct(tempProductId);

                // consumeNum is incremented after the call, so the first failure is seen with
                // consumeNum 1.
                consumeNum++;
                break;

            // 消費処理開始待ち
            // 消費処理成功でSEQ.CONSUME_OKへ
            // 消費処理失敗かつ回数が１の場合→もう一度消費処理SEQ.CONSUME_BEGIN
            // 消費処理失敗かつ回数が２の場合→処理終了へ
            case SEQ.CONSUME_WAIT:
                if (paymentEvent == PaymentControl.EVENT.CONSUME_OK)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    processSeq = SEQ.CONSUME_OK;
                }
                else if (paymentEvent == PaymentControl.EVENT.CONSUME_NG)
                {
                    Log("SEQ." + processSeq);
                    Log("EVENT." + paymentEvent);

                    Log("PurchaseProcessControl : PaymentControl.EVENT.CONSUME_NG");

                    // 購入系の場合残アイテムがあり、
                    // 消費処理が失敗した場合通信エラー扱い
                    if(processType == TYPE.PURCHASE || processType == TYPE.RESUME_PURCHASE)
                    {
                        if( consumeNum >= kIllegalReceiptRetryMax) // 既に試してる回数 >= 設定した最大リトライ回数 
                        {
                            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.CONSUME_NG);
                        }

                        // 何度でも消費するまでリトライ
                        processSeq = SEQ.CONSUME_BEGIN;
                    }
                    else if (processType == TYPE.CONSUME)
                    {
                        // A consume job tries twice. After the first attempt consumeNum is 1, so
                        // it retries once; a second failure (consumeNum 2) finishes without
                        // recording an error code.
                        if (consumeNum == 1)
                        {
                            processSeq = SEQ.CONSUME_BEGIN;
                        }
                        else
                        {
                            processSeq = SEQ.FINISH;
                        }
                    }

                }
                break;

            // 消費成功処理
            case SEQ.CONSUME_OK:
                // After the owned copy is consumed, a purchase goes on to buy. A resume job stores
                // the receipt and signature of the first owned purchase for sending and finishes.
                // A consume job simply finishes.
                Log("SEQ." + processSeq);

                // 消費リトライ回数リセット
                consumeNum = 0;

                // 購入処理なら購入へ
                if (processType == TYPE.PURCHASE)
                {
                    processSeq = SEQ.PURCHASE_BEGIN;
                }
                // 引き継ぎ購入終わり
                else if (processType == TYPE.RESUME_PURCHASE)
                {
                    // レシート送信設定
                    googlepurchase = qi_success_googlepurchase[0];
                    googlesignature = googlepurchase.signature;
                    saveData.receipt = googlepurchase.originalJson;
                    saveData.signature = googlesignature;
                    saveData.isSendReceiptNow = true;
                    saveData.isPurchaseNow = false;
                    Save();
                    processSeq = SEQ.FINISH;
                }
                // 消費処理終わり
                else if (processType == TYPE.CONSUME)
                {
                    processSeq = SEQ.FINISH;
                }
                break;

            // 購入処理開始
            case SEQ.PURCHASE_BEGIN:
                Log("SEQ." + processSeq);
                // Because PURCHASE_WAIT is set before Store_PurchaseProduct, an offline device at
                // this point is treated as offline-in-purchase (the flag is set and no error code
                // is recorded) rather than NOT_REACHABLE_GENERAL.
                processSeq = SEQ.PURCHASE_WAIT;

                Store_PurchaseProduct(tempProductId);

                beforeTime = Time.realtimeSinceStartup;
                break;

            // 購入処理開始待ち
            // EVENT.PURCHASE_OK...SEQ.PURCHASE_OKに
            // EVENT.PURCHASE_NG...SEQ.FINISHに
            // EVENT.PURCHASE_CANCEL...SEQ.FINISHに
            case SEQ.PURCHASE_WAIT:
                // This wait and the saved-transaction wait share Process_PurchaseWait, so both end
                // on the same PURCHASE_* events.
                Process_PurchaseWait();
                break;

            // 購入処理が成功
            // →処理終了SEQ.FINISHに移る
            case SEQ.PURCHASE_OK:
                Log("SEQ." + processSeq);

                processSeq = SEQ.FINISH;
                break;

            // 最新24時間の購入アイテムの取得開始
            // ↓
            // SEQ.GET_SAVED_ALL_TRANSACTION_WAIT
            case SEQ.GET_SAVED_ALL_TRANSACTION_BEGIN:
                Log("SEQ." + processSeq);

                processSeq = SEQ.GET_SAVED_ALL_TRANSACTION_WAIT;
                
                Store_GetSavedTransaction();
                break;

            // 最新24時間の購入アイテムの取得終了待ち中処理
            case SEQ.GET_SAVED_ALL_TRANSACTION_WAIT:
                Process_PurchaseWait();
                break;

            // 最新24時間の購入アイテムの取得完了
            case SEQ.GET_SAVED_ALL_TRANSACTION_OK:
                break;

            // 最新24時間の購入アイテムの取得失敗終了
            case SEQ.GET_SAVED_ALL_TRANSACTION_NG:
                break;

            // 処理完了
            case SEQ.FINISH:
                Log("SEQ." + processSeq);

                // Reports whatever is in this job's slot: the code set by a failed step, or the
                // 2000 from ErrorCodeInit when no step set one.
                SetErrorCodeToErrorManager(processType);

                processType = TYPE.NONE;
                processSeq = SEQ.NONE;
                break;
            default:
                break;
        }
    }

    //***************************************************************
    // 主要処理
    //***************************************************************
    private void Process_GetProductListOK()
    {
        // For a product-list job this refreshes item visibility and finishes. For any other job it
        // checks the SKU list, checks the price of saveData.productId, and then either starts
        // consuming an owned copy of that product or, when there is none, lets a purchase buy, a
        // consume job finish, and a resume job keep polling for up to kResumeWaitTime seconds.
        qi_success_skus = eventListener.skusList;

        // FINISH is set here, but the null and empty checks below still run and can record
        // GET_PRODUCT_LIST_NG before the list-job return.
        if (processType == TYPE.GET_PRODUCT_LIST)
        {
            Store_ProductListDataUpdate();
            processSeq = SEQ.FINISH;
        }

        qi_success_googlepurchase = eventListener.googlePurchaseList;

        // 商品情報がおかしい
        if (qi_success_skus == null)
        {
            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.GET_PRODUCT_LIST_NG);
            return;
        }
        if (qi_success_skus.Count == 0)
        {
            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.GET_PRODUCT_LIST_NG);
            return;
        }

        // 購入処理がUIから送られていた時に回る
        // ユーザーとGoogleStore側が意図している商品が同じかどうかは重複して購入しないと判断ができない

        if (processType == TYPE.GET_PRODUCT_LIST)
        {
            return;
        }

        // 意図している商品と値段はあってるか
        // セーブデータに入っているproductIdで検ase prチェックしている為処理を行って良い
        tempProductId = saveData.productId;
        if (CheckPrice(tempProductId) == false)
        {
            // エラー
            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.CHECK_PRICE_NG);
            return;
        }
        // 残アイテム取得エラー
        if (qi_success_googlepurchase == null)
        {
            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.GET_CONSUME_NG);
            return;
        }

        // 残アイテムがある場合
        if (qi_success_googlepurchase != null)
        {
            if (qi_success_googlepurchase.Count > 0)
            {
                bool break_flag = false;

                // リストに該当商品があるかどうか
                for (int i = 0; i < qi_success_googlepurchase.Count; i++)
                {
                    // 該当商品があれば消費開始
                    if (qi_success_googlepurchase[i].productId == tempProductId)
                    {
                        consumeNum = 0;
                        processSeq = SEQ.CONSUME_BEGIN;

                        break_flag = true;

                        break;
                    }
                }

                // 該当商品だったので次の処理に持っていかない
                if (break_flag == true)
                {
                    return;
                }
            }
            else
            {
                if (processType == TYPE.RESUME_PURCHASE)
                {
                    // A resume job with no owned purchases polls here: each frame adds the real
                    // time since the previous frame to resumeWaitTime. At 60 fps, about 300 frames
                    // pass before the total reaches 5.0 s. Until then a PURCHASE_OK or PURCHASE_NG
                    // event ends the job; after that, isPurchaseNow is cleared and the job
                    // finishes.
                    float currentTime = Time.realtimeSinceStartup;
                    resumeWaitTime += (currentTime - beforeTime);

                    // 時間内かチェック
                    if (resumeWaitTime < kResumeWaitTime)
                    {
                        if (paymentEvent == PaymentControl.EVENT.PURCHASE_OK)
                        {
                            // レシート送信設定
                            googlepurchase = qi_success_googlepurchase[0];
                            googlesignature = googlepurchase.signature;
                            saveData.receipt = googlepurchase.originalJson;
                            saveData.signature = googlesignature;
                            saveData.isSendReceiptNow = true;
                            saveData.isPurchaseNow = false;
                            Save();
                            processSeq = SEQ.FINISH;
                        }
                        else if (paymentEvent == PaymentControl.EVENT.PURCHASE_NG)
                        {
                            saveData.isPurchaseNow = false;
                            Save();
                            processSeq = SEQ.FINISH;
                        }
                    }
                    else
                    {
                        saveData.isPurchaseNow = false;
                        Save();
                        processSeq = SEQ.FINISH;
                    }
                    // beforeTime moves to this frame's sample, so the next frame adds only its own
                    // interval.
                    beforeTime = currentTime;
                }
            }
        }

        // どちらの処理もまだ走っていない場合
        // 通常購入なら購入処理へいかせる
        if (processType == TYPE.PURCHASE)
        {
            processSeq = SEQ.PURCHASE_BEGIN;
        }
        // 引き継ぎ購入なら終わる
        else if (processType == TYPE.RESUME_PURCHASE)
        {

        }
        // 消費だったら終わる
        else if (processType == TYPE.CONSUME)
        {
            processSeq = SEQ.FINISH;
        }

        // 処理はここまで
        return;
    }

    /// <summary>
    /// Handles the store's purchase outcome. Success saves the receipt JSON and signature and marks
    /// them for sending. Failure and cancel record their codes and go to FINISH. All three clear
    /// isPurchaseNow and failedItemNum. PURCHASE_EXCEPITION only restarts failedWaitTime and keeps
    /// waiting, and so does any other event.
    /// </summary>
    private void Process_PurchaseWait()
    {
        if (paymentEvent == PaymentControl.EVENT.PURCHASE_OK)
        {
            Log("EVENT." + paymentEvent);

            // PURCHASE_OK moves to FINISH on the next frame, and no error code is set on this
            // path.
            processSeq = SEQ.PURCHASE_OK;

            // 受け取った情報を保存する
            googlepurchase = eventListener.googlePurchase;
            googlesignature = eventListener.googleSignature;
            saveData.receipt = googlepurchase.originalJson;
            saveData.signature = googlesignature;
            saveData.isPurchaseFailed = false;
            saveData.isPurchaseSuccessPast = true;
            saveData.failedItemNum = 0;
            saveData.isSendReceiptNow = true;
            saveData.isPurchaseNow = false;
            Save();
        }
        else if (paymentEvent == PaymentControl.EVENT.PURCHASE_NG)
        {
            Log("EVENT." + paymentEvent);

            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.PURCHASE_NG);
            saveData.isPurchaseNow = false;
            saveData.failedItemNum = 0;
            Save();
        }
        else if (paymentEvent == PaymentControl.EVENT.PURCHASE_CANCEL)
        {
            Log("EVENT." + paymentEvent);

            processSeq = SEQ.FINISH;
            SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.PURCHASE_CANCEL);
            saveData.isPurchaseNow = false;
            saveData.isPurchaseFailed = false;
            saveData.failedItemNum = 0;
            Save();
        }
        else if( paymentEvent == PaymentControl.EVENT.PURCHASE_EXCEPITION)
        {

            Log("EVENT." + paymentEvent);
            failedWaitTime = 0;
        }
    }


    //***************************************************************
    // 処理関数
    //***************************************************************

    bool CheckStore_Reachable()
    {
        // Each Store_* call that contacts the store runs this first. When offline it records the
        // same codes as the check in ProcessControl, but it reports and resets to idle at once and
        // returns false, so the store call is skipped.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (processSeq == SEQ.PURCHASE_WAIT || processSeq == SEQ.GET_SAVED_ALL_TRANSACTION_WAIT)
            {
                isNotReachableInPurchase = true;
            }
            else
            {

                SetErrorCodeInPaymentContolManager(processType, (int)ERROR_CODE.NOT_REACHABLE_GENERAL);
            }
            SetErrorCodeToErrorManager(processType);

            processType = TYPE.NONE;
            processSeq = SEQ.NONE;
            return false;
        }
        return true;
    }

    // 支払いシステムチェック
    void Store_CheckPayment() 
    {
        Log("Store_CheckPayment");

        if (CheckStore_Reachable() == false)
            return;

        // 公開鍵
        string encodePublicKey = "NKLCKmBPEhmtimlH;z1DDRGIBCRDCT9CPJKEDiNDCTFCtmTN7;<oy:exoIs{b+5TI\\RoUxhN72dE4[gysQLnkmyytGGcVBUTfnXkfKFiwU6JHy9S;rZRVrfWO6DX55/c/ivHDPHBUhKUz88iylqFnlBsg/UyRh/HMZVqzpREV+m+qIqoDIR/[h7/IvUMttRrOp<KfIbj[jwgmkHpkoenLr9;bSRTISk8fy\\fC4SOQgtRgG+LLnigeP9WfG:mpuFh5xC;SqrLHi[:[LCHy8rIB6n5XNLJ3VY:So7uO7X5h2ghEGuIKGvU63vYo;zeHfsPNr|vvm7FrYGhu/TyioY5WutqvWWzGLEjS<B9dgM|y4O1{h9d5d9NohDSdyOnv2Q[yyLECTBD";

        // The literal goes through GlobalDataManager.Angle, and GoogleIAB.init receives the
        // result, not the literal.
        string publicKey = GlobalDataManager.Angle(false, encodePublicKey);

        // The outcome is picked up in CHECK_WAIT as CHECK_OK or CHECK_NG.
        GoogleIAB.init(publicKey);
    }

    // 支払いプロダクトリストの取得
    void Store_GetProductList(string productId = null)
    {
        Log("Store_GetProductList : "+((productId==null)? "ALL": productId));

        if (CheckStore_Reachable() == false)
            return;

        string[] ary = null;
        // A null id means a full shop refresh that queries every product id from ShopDataManager;
        // otherwise only that one product is queried.
        if ( productId == null)
        {
            // すべての商品情報を知りたい
            // ストアのProduct_Idを取得
            ary = Singleton<ShopDataManager>.Instance.GetProductIdArray();
        }
        else
        {
            // 特定の商品だけわかれば良い
            ary = new string[] { productId };
        }

        Log("ary=" + ary);

        // 商品情報の問い合わせ
        GoogleIAB.queryInventory( ary );
    }

    // プロダクトID指定して商品の購入
    void Store_PurchaseProduct(string productId) 
    {
        Log("Store_PurchaseProduct : " + productId);

        if (CheckStore_Reachable() == false)
            return;

        // isPurchaseNow is saved as true before the request and cleared when a final outcome is
        // handled or a resume job gives up. A stored true therefore marks a purchase whose result
        // has not yet been handled.
        saveData.isPurchaseNow = true;
        Save();

        string _productId = string.Copy(productId);
        GoogleIAB.purchaseProduct(_productId, "payload that gets stored and returned");
    }

    // プロダクトID指定して商品の消費
    void Store_ConsumeProduct(string productId)
    {
        Log("Store_ConsumeProduct : " + productId);

        if (CheckStore_Reachable() == false)
            return;

        GoogleIAB.consumeProduct(productId);
    }

    // 未消費: 商品の保存したトランザクションの記録を取得
    void Store_GetSavedTransaction() 
    {
        Log("Store_GetSavedTransaction");

        if (CheckStore_Reachable() == false)
            return;

        // 残アイテムがあるかどうかを判別されるタイミングでストアとの通信が切れた
        // 残アイテムがない->だけど本当に通信できないのかどうかわからないので擬似的にOKイベントを投げる
        eventListener.paymentEvent = PaymentControl.EVENT.PURCHASE_OK;
    }

    //***************************************************************
    // 処理関数
    //***************************************************************
    public void Store_ProductListDataUpdate()
    {
        // Sets each shop item's IsViewList to its CheckPrice result, so only items whose server
        // price matches the store's price are shown. It relies on qi_success_skus being read
        // before it runs.
        var shopItems = Singleton<ShopDataManager>.Instance.AllShopItems;
        for(int i = 0 ; i < shopItems.Count ; ++i)
        {
            shopItems[i].IsViewList = CheckPrice(shopItems[i].ProductId);
            Log("ITEM : "+shopItems[i].ItemName + ", num" +shopItems[i].ItemNum +", "+shopItems[i].ProductId+", "+shopItems[i].IsViewList);
        }
    }


    //***************************************************************
    // 
    //***************************************************************
    public void Log(string log)
    {
    }

}
