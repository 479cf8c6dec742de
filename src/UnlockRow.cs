/*
 * Shows one sweet in the unlock list. Start looks up the sweet's data by Row, and Layout builds
 * either the locked view or the unlocked view. Update re-enables or disables both buttons each
 * frame from the saved money and completed orders. Unlocking writes the flag to the save data,
 * saves, sends an analytics event and redraws the row. Putting a sweet asks for confirmation and
 * then calls PutSweet, which spends the price, records the sweet and the times, saves and loads
 * RoomScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockRow : MonoBehaviour
{
    public Text DescriptionLabel;
    public Text OrderLabel;
    public Text PriceLabel;
    public Button UnlockButton;
    public Button PutButton;
    public Image SweetImage;
    public int Row;

    private SweetData sweetData;

    private void Start()
    {
        // Row indexes the sweet list, so it must be set before Start runs; UnlockTable assigns it
        // right after instantiating the row.
        sweetData = LevelingData.Instance.sweetDatas.datas[Row];
        Layout();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // These are re-checked every frame so the buttons respond as soon as money or completed
        // orders change elsewhere.
        UnlockButton.interactable = IsCanUnlock();
        PutButton.interactable = GameData.Instance.saveData.money >= sweetData.buyPrice;
	}

    private void Layout()
    {
        SweetImage.sprite = GetSweetSprite(sweetData.id);

        Color messageColor = new Color();
        // An unlocked sweet shows its description, price and put button; a locked one shows its
        // name, its unlock condition and an image tinted black.
        if (GameData.Instance.saveData.GetSweetUnlock(sweetData.id))
        {
            DescriptionLabel.text = sweetData.description;
            PriceLabel.text = string.Format("{0}\n銭", sweetData.buyPrice);
            OrderLabel.text = string.Empty;
            Color.TryParseHexString("A8A81BFF", out messageColor);
            PriceLabel.color = messageColor;

            UnlockButton.gameObject.SetActive(false);
            PutButton.gameObject.SetActive(true);
            SweetImage.color = Color.white;
        }
        else
        {
            DescriptionLabel.text = sweetData.name;
            PriceLabel.text = string.Empty;
            OrderLabel.text = sweetData.unlockDescription;
            OrderLabel.gameObject.SetActive(true);
            UnlockButton.gameObject.SetActive(true);
            PutButton.gameObject.SetActive(false);
            SweetImage.color = Color.black;
        }

        // This is set here as well so the buttons are correct on the same frame, before the first
        // Update.
        UnlockButton.interactable = IsCanUnlock();
        PutButton.interactable = GameData.Instance.saveData.money >= sweetData.buyPrice;

    }

    public void OnPushPutButton()
    {
        if (GameData.Instance.saveData.money < sweetData.buyPrice) return;

        // A sweetId of 0 means nothing is placed, so this dialog leaves out the warning that the
        // current sweet will be replaced.
        if (GameData.Instance.saveData.sweetId == 0)
        {
            OsAdapter.showSelectDialog("あまあまを置く", "あまあまを置くには「銭」を消費します。よろしいですか？", "置く", "キャンセル",
            delegate(bool yes)
            {
                if (yes)
                {
                    // This runs only on confirmation; cancelling leaves the money and the placed
                    // sweet unchanged.
                    this.PutSweet();
                }
            }, true);
        }
        else
        {
            OsAdapter.showSelectDialog("あまあまを置く", "既に置かれているあまあまが消えて新しいあまあまが置かれます。あまあまを置くには「銭」を消費します。よろしいですか？", "置く", "キャンセル",
            delegate(bool yes)
            {
                if (yes)
                {
                    this.PutSweet();
                }
            }, true);
        }
    }

    public void PutSweet()
    {
        GameData.Instance.saveData.money -= sweetData.buyPrice;
        GameData.Instance.saveData.sweetId = sweetData.id;
        // Both timestamps restart now, so the timers for the new sweet count from the moment it is
        // placed.
        GameData.Instance.saveData.lastSweetTime.Time = System.DateTime.Now;
        GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now;
        // The data is saved before the scene change so the purchase is kept.
        GameData.Instance.Save();
        GoogleAnalytics.Client.SendEventHit("Game", "PutSweet",
                                            GameData.Instance.saveData.sweetId.ToString("N3"), // 置いたあまあまのIDを送る
                                            1);
        Application.LoadLevel("RoomScene");
    }

    public void OnPushUnlockButton()
    {
        // This repeats the Update check so a press made before the button was refreshed cannot
        // unlock.
        if (IsCanUnlock() == false) return;

        GameData.Instance.saveData.SetSweetUnlock(sweetData.id, true);
        GameData.Instance.Save();

        GoogleAnalytics.Client.SendEventHit("Game", "UnlockSweet",
                                            sweetData.id.ToString("N3"), // 解除したあまあまのIDを送る
                                            1);
        // Redrawing swaps the unlock button for the put button and reveals the description and
        // price.
        Layout();
    }

    private bool IsCanUnlock()
    {
        int num = 0;
        // Face id 0 counts successful orders across every face, while other ids count only that
        // face's list; for example, with unlockOrderNum 5 and three true entries, num is 3 and the
        // sweet stays locked.
        if(sweetData.unlockOrderFaceId == 0) // 全表情の場合
        {
            foreach (var collection in GameData.Instance.saveData.collectionUnlocks) // 各表情に対して
            {
                foreach(var order in collection) // 成功した注文数を数える
                {
                    num += order ? 1 : 0;
                }
            }
        }
        else
        {
            // An out-of-range face id leaves num at 0, so the sweet unlocks only when
            // unlockOrderNum is 0 or less.
            if(sweetData.unlockOrderFaceId < GameData.Instance.saveData.collectionUnlocks.Count) // 表情IDが範囲内であれば
            {
                foreach (var order in GameData.Instance.saveData.collectionUnlocks[sweetData.unlockOrderFaceId]) // 注文数を数える
                {
                    num += order ? 1 : 0;
                }
            }
        }

        bool isUnlocked = num >= sweetData.unlockOrderNum;
        return isUnlocked;
    }

    private Sprite GetSweetSprite(int sweetId)
    {
        // The id is padded to two digits, e.g. id 7 loads Images/Sweets/sweet07.
        var sprite = Resources.Load<Sprite>(string.Format("Images/Sweets/sweet{0:00}", sweetId));
        return sprite;
    }
}
