/*
 * Drives a pop-up dialog: a caller fills the heading, instruction, image, bottom line and button
 * labels through one of three SetPopUpDetails overloads, and the name passed in becomes the
 * GameObject's name. Start connects both buttons to callbacks that switch on that name when a
 * button is clicked. Each callback sends the choice to AdsManager, PlayerPrefs, the store page or
 * Application.Quit, and then destroys the dialog. With autoDestroy set, the dialog also destroys
 * itself two seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogBox : MonoBehaviour
{
    public Text headingText;
    public Text instructionText;
    public Image displayImage;
    public Button positiveButton;
    public Button negativeButton;
    public Text bottomLineText;
    public bool autoDestroy;
    public bool hasBottomLine;

    private void Start()
    {
        // The lambdas read gameObject.name only at click time, so SetPopUpDetails can run before
        // or after Start.
        positiveButton.onClick.AddListener(() =>
        {
            PositiveButtonCallBack();
        });

        negativeButton.onClick.AddListener(() =>
        {
            NegativeButtonCallBack();
        });

        // The two seconds count from Start, not from when the details were set, and the dialog
        // goes even if no button was pressed.
        if (autoDestroy)
            Destroy(gameObject, 2f);
    }

    /// <summary>
    /// Two-button form. A null image hides the image, moves the heading and instruction to x = 0
    /// and the buttons to x = 150 and -150, and keeps each one's y. The bottom line shows only when
    /// hasBottomLine is true; otherwise its text is hidden and bottomLine is ignored.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image, string bottomLine)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        instructionText.text = instruction;
        if (hasBottomLine)
            bottomLineText.text = bottomLine;
        else
            bottomLineText.gameObject.SetActive(false);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
    }
    /// <summary>
    /// Single-button form: the negative button is always hidden and the positive one ends at x = 0
    /// whether or not an image was given. The bottom line is left as the prefab has it.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string instruction, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        instructionText.text = instruction;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        negativeButton.gameObject.SetActive(false);
        // This must come after the no-image branch, which would otherwise leave the button at x =
        // 150.
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }
    /// <summary>
    /// Same as the single-button form, but the instruction text is also hidden, so moving it in the
    /// no-image branch has no visible effect.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        instructionText.gameObject.SetActive(false);
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }

    void PositiveButtonCallBack()
    {
        // A name not matched here, including one never set by SetPopUpDetails, only closes the
        // dialog; without an AdsManager.Instance, the ads-related cases also just close it.
        switch (gameObject.name)
        {
            case "RateUsPopUp":
                // Opens the Google Play listing for this app's identifier and stores a
                // RateUsClicked flag.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                PlayerPrefs.SetString("RateUsClicked", "true");
                break;
            case "RemoveAdsPopUp":
                if (AdsManager.Instance)
                {
                    // The handler is subscribed before the purchase starts, so a result raised
                    // during PurchaseProduct is not missed.
                    AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
                    AdsManager.Instance.PurchaseProduct("remove_ads");
                }
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(true);
                }
                break;
            case "IPPermission":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(true);
                }
                break;
            case "Exit":
                Application.Quit();
                break;
        }
        Destroy(gameObject);
    }

    void NegativeButtonCallBack()
    {
        switch (gameObject.name)
        {
            case "RateUsPopUp":
                break;
            case "RemoveAdsPopUp":
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.ShowConsentPopup();
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "IPPermission":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(false);
                }
                break;

        }
        // Destroying after every branch means each dialog answers only one click.
        Destroy(gameObject);
    }

    /// <summary>
    /// Stores RemoveAds as "true" and unsubscribes only for a successful result with sku
    /// remove_ads; a failed result or another sku leaves the handler subscribed.
    /// </summary>
    void Instance_OnPurchaseSucceedCallBack(bool result, string sku)
    {
        if (result)
        {
            if (sku == "remove_ads")
            {
                PlayerPrefs.SetString("RemoveAds", "true");               
                AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
            }
        }
    }
}
