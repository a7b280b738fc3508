/*
 * Shows or hides the coin-price boxes of the bike screen. Each upgrade or paint box is visible
 * only for an owned bike whose price is above 0, while the bike box is visible only for a bike
 * that is not owned. After SetInactive, SetCoins changes nothing, but SetBikeCoins still updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMoto_UpgradesCoins : MonoBehaviour {

    [SerializeField]
    GameObject _ContainerEngine;
    [SerializeField]
    GameObject _ContainerBrake;
    [SerializeField]
    GameObject _ContainerHandling;
    [SerializeField]
    GameObject _ContainerNitro;
    [SerializeField]
    GameObject _ContainerPaint;

    [SerializeField]
    Text _textEngine;
    [SerializeField]
    Text _textBrake;
    [SerializeField]
    Text _textHandling;
    [SerializeField]
    Text _textNitro;
    [SerializeField]
    Text _textPaint;

    [SerializeField]
    GameObject _ContainerBike;
    [SerializeField]
    Text _textBike;

    /// <summary>
    /// Set by SetInactive, and nothing shown here sets it back.
    /// </summary>
    private bool _inactive;

    /// <summary>
    /// The label text is set even when its box is hidden. An accessory with no case changes
    /// nothing, for example a price of 0 hides the box.
    /// </summary>
    public void SetCoins(int coins, eAccesory accessory, bool buyed)
    {
        if (_inactive == false)
        {
            switch (accessory)
            {
                case eAccesory.Speed:
                    _ContainerEngine.SetActive(buyed && coins > 0);
                    _textEngine.text = coins.ToString("n0");
                    break;
                case eAccesory.Handling:
                    _ContainerHandling.SetActive(buyed && coins > 0);
                    _textHandling.text = coins.ToString("n0");
                    break;
                case eAccesory.Brake:
                    _ContainerBrake.SetActive(buyed && coins > 0);
                    _textBrake.text = coins.ToString("n0");
                    break;
                case eAccesory.Nitro:
                    _ContainerNitro.SetActive(buyed && coins > 0);
                    _textNitro.text = coins.ToString("n0");
                    break;
                case eAccesory.Paint:
                    _ContainerPaint.SetActive(buyed && coins > 0);
                    _textPaint.text = coins.ToString("n0");
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// For example, buyed false shows the price of the bike, and buyed true hides it.
    /// </summary>
    public void SetBikeCoins(int coins, bool buyed)
    {
        _ContainerBike.SetActive(!buyed);
        _textBike.text = coins.ToString("n0");
    }

    /// <summary>
    /// Hides all five accessory boxes and latches _inactive, so later SetCoins calls cannot show
    /// them again.
    /// </summary>
    public void SetInactive()
    {
        _inactive = true;
        _ContainerEngine.SetActive(false);
        _ContainerHandling.SetActive(false);
        _ContainerBrake.SetActive(false);
        _ContainerNitro.SetActive(false);
        _ContainerPaint.SetActive(false);
    }
}
