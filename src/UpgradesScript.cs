/*
 * Runs an upgrade shop for six camera and player upgrades, each kept as an ordered list of tiers
 * holding a value, a price and a bought flag. Every frame, Update shows the first unbought tier of
 * each list, or the last tier with a disabled BOUGHT button once all tiers are owned. The buy
 * methods spend money from the current photo album on that first unbought tier, copy its value
 * into playerUpgrades and add one to a counter in WebPlayerData.intData. Saves store each list as
 * the index of its last bought tier, and loading restores from that index, while p_UpdateUpgrades
 * rebuilds the flags from values already held in playerUpgrades.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UpgradesScript : MonoBehaviour
{
    public TextMeshProUGUI rollPrice;
    public TextMeshProUGUI newRollAmount;
    public TextMeshProUGUI zoomPrice;
    public TextMeshProUGUI newZoomAmount;
    public TextMeshProUGUI flashPrice;
    public TextMeshProUGUI newShutterTime;
    public TextMeshProUGUI shutterPrice;
    public TextMeshProUGUI newSpeed;
    public TextMeshProUGUI speedPrice;
    public TextMeshProUGUI clockPrice;

    /// <summary>
    /// Once a list is fully owned, its button's component is disabled and the text of its first
    /// child label becomes BOUGHT.
    /// </summary>
    [SerializeField] public Button rollBuyButton;
    [SerializeField] public Button zoomBuyButton;
    [SerializeField] public Button flashBuyButton;
    [SerializeField] public Button shutterBuyButton;
    [SerializeField] public Button speedBuyButton;
    [SerializeField] public Button clockBuyButton;

    /// <summary>
    /// Album whose Money the buy methods read and spend; it is set in Start and replaced by
    /// p_UpdateAlbum, so no buy method may run before Start.
    /// </summary>
    private PhotoAlbum photoAlbum;

    public playerUpgrades playerUpgrades;
    public PhotoTakerNew photoTaker;
    
    /// <summary>
    /// Tiers are kept in buying order, and every buy, display and save method takes the first tier
    /// whose flag is false as the next one, so the owned tiers form a prefix. For example, after
    /// two buys (4, 50) and (6, 100) are owned and (8, 200) is on offer.
    /// </summary>
    private List<(int imageAmount, int price, bool bought)> camRoll = new List<(int imageAmount, int price, bool bought)>{
        (4, 50, false),
        (6, 100, false),
        (8, 200, false),
        (10, 300, false),
        (12, 400, false)
    };
    private List<(float zoomAmount, int price, bool bought)> zoom = new List<(float zoomAmount, int price, bool bought)>{
        (2, 100, false),
        (4, 200, false),
        (8, 400, false),
        (16, 1000, false)
    };
    /// <summary>
    /// A single tier: one successful buy owns the flash and UpdateFlash then disables its button.
    /// </summary>
    private List<(bool flashBool, int price, bool bought)> flash = new List<(bool flashBool, int price, bool bought)>{
        (true, 300, false)
    };

    /// <summary>
    /// Shutter values fall as the tiers rise, unlike the other lists, which is why p_UpdateUpgrades
    /// matches the exact current time here instead of comparing with &lt;=.
    /// </summary>
    private List<(float shutterTime, int price, bool bought)> shutter = new List<(float shutterTime, int price, bool bought)>{
        (0.6f, 200, false),
        (0.4f, 500, false),
        (0.2f, 1000, false),
        (0.05f, 2000, false)
    };
    private List<(float speedPercentage, int price, bool bought)> speed = new List<(float speedPercentage, int price, bool bought)>{
        (5, 200, false),
        (6, 400, false),
        (7, 1000, false),
        (8, 1500, false)
    };
    private List<(bool clockBool, int price, bool bought)> clock = new List<(bool clockBool, int price, bool bought)>{
        (true, 500, false)
    };

    void Start()
    {
        photoAlbum = photoTaker.GetCamAlbum();

        // Offline, the album comes from a Director's loaded save instead of the camera, so the
        // scene needs an active Director at this point.
        if (WebPlayerData.online == false)
        {
            Director director = FindObjectOfType<Director>();
            photoAlbum = director.loadAlbum;
        }
    }

    /// <summary>
    /// Re-fetches the camera's album so that later buys spend from the album photoTaker now holds.
    /// </summary>
    public void p_UpdateAlbum()
    {
        photoAlbum = photoTaker.GetCamAlbum();
    }

    /// <summary>
    /// Marks tiers as bought from the values already in playerUpgrades, without charging money or
    /// touching WebPlayerData; it only sets flags and never clears them. For the roll, zoom and
    /// speed lists, every tier whose value is at or below the current one is marked. For example,
    /// CameraRoll 8 marks the 4, 6 and 8 tiers and leaves 10 and 12 on offer.
    /// </summary>
    public void p_UpdateUpgrades()
    {
        for (int i = 0; i < camRoll.Count; i++)
        {
            var (imageAmount, price, bought) = camRoll[i];
            if (imageAmount <= playerUpgrades.CameraRoll)
            {
                camRoll[i] = (imageAmount, price, true);
            }
        }

        for (int i = 0; i < zoom.Count; i++)
        {
            var (zoomAmount, price, bought) = zoom[i];
            if (zoomAmount <= playerUpgrades.ZoomAmount)
            {
                zoom[i] = (zoomAmount, price, true);
            }
        }

        // FLASH
        if (playerUpgrades.Flash == true)
        {
            // Only the flag of the single tier changes; its price is kept.
            var (flashBool, price, bought) = flash[0];

            flash[0] = (true, price, true);
        }

        // Shutter times fall tier by tier, so the tier holding the current time and all before it
        // are owned; no tier matches the default time, or 0 before the player has awoken.
        int shutterIndex = shutter.FindIndex(tier => tier.shutterTime == playerUpgrades.Shutter);
        for (int i = 0; i <= shutterIndex; i++)
        {
            var (shutterTime, price, bought) = shutter[i];
            shutter[i] = (shutterTime, price, true);
        }

        for (int i = 0; i < speed.Count; i++)
        {
            var (speedPercentage, price, bought) = speed[i];
            if (speedPercentage <= playerUpgrades.Speed)
            {
                speed[i] = (speedPercentage, price, true);
            }
        }

        if (playerUpgrades.Clock == true)
        {
            var (clockBool, price, bought) = clock[0];
            clock[0] = (true, price, true);
        }
    }

    /// <summary>
    /// Refreshes all six shop panels every frame, so labels follow buys and loads without any
    /// explicit refresh call.
    /// </summary>
    void Update()
    {
        UpdateCam();
        UpdateZoom();
        UpdateFlash();
        UpdateShutter();
        UpdateSpeed();
        UpdateClock();
    }

    /// <summary>
    /// Shows the first unbought tier and returns at once; falling out of the loop means every tier
    /// is owned, so the last tier stays on show and the button is switched off.
    /// </summary>
    private void UpdateCam()
    {
        foreach (var (imageAmount, price, bought) in camRoll)
        {
            if (bought == false)
            {
                rollPrice.text = price.ToString();
                newRollAmount.text = imageAmount.ToString();
                return;
            }
        }
        // get last tuple for MAX purchase
        var (lastAmount, lastPrice, _) = camRoll[camRoll.Count - 1];
        // create txt
        rollPrice.text = lastPrice.ToString();
        newRollAmount.text = lastAmount.ToString();
        // button fix
        rollBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        // Disabling the Button component stops further clicks on it.
        rollBuyButton.enabled = false;
    }

     private void UpdateZoom()
    {
        foreach (var (zoomAmount, price, bought) in zoom)
        {
            if (bought == false)
            {
                zoomPrice.text = price.ToString();
                // Zoom is a float, and casting it to int drops the fraction, so 2 shows as 2x.
                newZoomAmount.text = ((int)zoomAmount).ToString() + "x";
                return;
            }
        }
        var (lastAmount, lastPrice, _) = zoom[zoom.Count - 1];
        zoomPrice.text = lastPrice.ToString();
        newZoomAmount.text = lastAmount.ToString();
        zoomBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        zoomBuyButton.enabled = false;
    }

    private void UpdateFlash()
    {
        foreach (var (flashBool, price, bought) in flash)
        {
            if (bought == false)
            {
                flashPrice.text = price.ToString();
                return;
            }
        }
        flashPrice.text = flash[flash.Count - 1].price.ToString();
        flashBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        flashBuyButton.enabled = false;
    }

    private void UpdateShutter()
    {
        foreach (var (shutterTime, price, bought) in shutter)
        {
            if (bought == false)
            {
                shutterPrice.text = price.ToString();
                // N3 gives three decimals, so 0.6 shows as 0.600, using the separators of the
                // current culture.
                newShutterTime.text = string.Format("{0:N3}", shutterTime);
                return;
            }
        }
        var (lastTime, lastPrice, _) = shutter[shutter.Count - 1];
        shutterPrice.text = lastPrice.ToString();
        newShutterTime.text = lastTime.ToString();
        shutterBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        shutterBuyButton.enabled = false;
    }

    private void UpdateSpeed()
    {
        foreach (var (speedPercentage, price, bought) in speed)
        {
            if (bought == false)
            {
                speedPrice.text = price.ToString();
                newSpeed.text = speedPercentage.ToString();
                return;
            }
        }
        var (lastSpeed, lastPrice, _) = speed[speed.Count - 1];
        speedPrice.text = lastPrice.ToString();
        newSpeed.text = lastSpeed.ToString();
        speedBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        speedBuyButton.enabled = false;
    }

    private void UpdateClock()
    {
        foreach (var (clockBool, price, bought) in clock)
        {
            if (bought == false)
            {
                clockPrice.text = price.ToString();
                return;
            }
        }
        clockPrice.text = clock[clock.Count - 1].price.ToString();
        clockBuyButton.GetComponentInChildren<TextMeshProUGUI>().text = "BOUGHT";
        clockBuyButton.enabled = false;
    }

    /// <summary>
    /// Buys at most one tier per call. It walks to the first unbought tier, and if Money is below
    /// that tier's price it stops without buying. For example, with 120 money and tiers 4 and 6
    /// owned, the 200 tier is refused. Otherwise the price is deducted, the tier is flagged and its
    /// image amount is stored in playerUpgrades.
    /// </summary>
    public void buyCamRoll()
    {
        for (int i = 0; i < camRoll.Count; i++)
        {
            var (imageAmount, price, bought) = camRoll[i];
            Debug.Log("MONEY: " + photoAlbum.Money.ToString() + " COST: " + price.ToString() + " BOUGHT: " + bought.ToString());
            if (bought == false)
            {
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    camRoll[i] = (imageAmount, price, true);
                    playerUpgrades.CameraRoll = imageAmount;
                    // Each successful buy adds one, so this counts tiers bought through the shop,
                    // not tiers restored by loadSetCam or p_UpdateUpgrades.
                    WebPlayerData.intData["inventoryUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same flow as buyCamRoll, applied to the zoom tiers and the zoomUpgrade counter.
    /// </summary>
    public void buyZoom()
    {
        for (int i = 0; i < zoom.Count; i++)
        {
            var (zoomAmount, price, bought) = zoom[i];
            if (bought == false)
            {
                Debug.Log(photoAlbum);
                Debug.Log(photoAlbum.Money);
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    zoom[i] = (zoomAmount, price, true);
                    playerUpgrades.ZoomAmount = zoomAmount;
                    WebPlayerData.intData["zoomUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// With one tier, this can succeed only once; later calls find no unbought tier and do nothing.
    /// </summary>
    public void buyFlash()
    {
        for (int i = 0; i < flash.Count; i++)
        {
            var (flashBool, price, bought) = flash[i];
            if (bought == false)
            {
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    flash[i] = (flashBool, price, true);
                    playerUpgrades.Flash = flashBool;
                    WebPlayerData.intData["flashUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stores the exact tier value, which p_UpdateUpgrades later matches by equality.
    /// </summary>
    public void buyShutter()
    {
        for (int i = 0; i < shutter.Count; i++)
        {
            var (shutterTime, price, bought) = shutter[i];
            if (bought == false)
            {
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    shutter[i] = (shutterTime, price, true);
                    playerUpgrades.Shutter = shutterTime;
                    WebPlayerData.intData["shutterUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    public void buySpeed()
    {
        for (int i = 0; i < speed.Count; i++)
        {
            var (speedPercentage, price, bought) = speed[i];
            if (bought == false)
            {
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    speed[i] = (speedPercentage, price, true);
                    playerUpgrades.Speed = speedPercentage;
                    WebPlayerData.intData["speedUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    public void buyClock()
    {
        for (int i = 0; i < clock.Count; i++)
        {
            var (clockBool, price, bought) = clock[i];
            if (bought == false)
            {
                if (photoAlbum.Money < price) { break; }
                else
                {
                    photoAlbum.Money -= price;
                    clock[i] = (clockBool, price, true);
                    playerUpgrades.Clock = clockBool;
                    WebPlayerData.intData["clockUpgrade"] += 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Restores a saved level: tiers 0 through index are flagged, and playerUpgrades takes the
    /// value of the last flagged tier. For example, index 2 flags 4, 6 and 8 and sets CameraRoll to
    /// 8. An index of -1 flags nothing and leaves CameraRoll as it was, an index past the end flags
    /// every tier, and no money is charged.
    /// </summary>
    public void loadSetCam(int index)
    {
        for (int i = 0; i < camRoll.Count; i++)
        {
            var (imageAmount, price, bought) = camRoll[i];
            if (i <= index)
            {
                camRoll[i] = (imageAmount, price, true);
                playerUpgrades.CameraRoll = imageAmount;
            }
        }
    }

    public void loadSetZoom(int index)
    {
        for (int i = 0; i < zoom.Count; i++)
        {
            var (zoomAmount, price, bought) = zoom[i];
            if (i <= index)
            {
                zoom[i] = (zoomAmount, price, true);
                playerUpgrades.ZoomAmount = zoomAmount;
            }
        }
    }

    public void loadSetFlash(int index)
    {
        for (int i = 0; i < flash.Count; i++)
        {
            var (flashBool, price, bought) = flash[i];
            if (i <= index)
            {
                flash[i] = (flashBool, price, true);
                playerUpgrades.Flash = flashBool;
            }
        }
    }

    /// <summary>
    /// Same as loadSetCam; for example, index 1 flags the 0.6f and 0.4f tiers and leaves Shutter at
    /// 0.4f.
    /// </summary>
    public void loadSetShutter(int index)
    {
        for (int i = 0; i < shutter.Count; i++)
        {
            var (shutterTime, price, bought) = shutter[i];
            if (i <= index)
            {
                shutter[i] = (shutterTime, price, true);
                playerUpgrades.Shutter = shutterTime;
            }
        }
    }

    public void loadSetSpeed(int index)
    {
        for (int i = 0; i < speed.Count; i++)
        {
            var (speedPercentage, price, bought) = speed[i];
            if (i <= index)
            {
                speed[i] = (speedPercentage, price, true);
                playerUpgrades.Speed = speedPercentage;
            }
        }
    }

    public void loadSetClock(int index)
    {
        for (int i = 0; i < clock.Count; i++)
        {
            var (clockBool, price, bought) = clock[i];
            if (i <= index)
            {
                clock[i] = (clockBool, price, true);
                playerUpgrades.Clock = clockBool;
            }
        }
    }

    /// <summary>
    /// Returns the index of the last bought tier, which is the value loadSetCam takes back. The
    /// result is one less than the first unbought tier, so it is -1 when nothing is owned and Count
    /// - 1 when everything is. For example, with tiers 4 and 6 bought it returns 1.
    /// </summary>
    public int saveGetCam()
    {
        for (int i = 0; i < camRoll.Count; i++)
        {
            var (imageAmount, price, bought) = camRoll[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return camRoll.Count - 1;
    }

    public int saveGetZoom()
    {
        for (int i = 0; i < zoom.Count; i++)
        {
            var (zoomAmount, price, bought) = zoom[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return zoom.Count - 1;
    }

    /// <summary>
    /// For the single flash tier, the result is 0 when owned and -1 when not.
    /// </summary>
    public int saveGetFlash()
    {
        for (int i = 0; i < flash.Count; i++)
        {
            var (flashBool, price, bought) = flash[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return flash.Count - 1;
    }

    public int saveGetShutter()
    {
        for (int i = 0; i < shutter.Count; i++)
        {
            var (shutterTime, price, bought) = shutter[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return shutter.Count - 1;
    }

    public int saveGetSpeed()
    {
        for (int i = 0; i < speed.Count; i++)
        {
            var (speedPercentage, price, bought) = speed[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return speed.Count - 1;
    }

    public int saveGetClock()
    {
        for (int i = 0; i < clock.Count; i++)
        {
            var (clockBool, price, bought) = clock[i];
            if (bought == false)
            {
                return i - 1;
            }
        }
        return clock.Count - 1;
    }
}
