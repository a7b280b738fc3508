/*
 * Drives the row of paint color buttons. setColorButtons colors and shows one button per color.
 * The selectButton overloads place two marker images, one on the owned color and one on the
 * pressed button, and the buy button and price show only while the markers are apart. Each
 * selection is passed to the parent UiMotoSelection found in Start, so the select methods need
 * Start to have run; buyPaint hands the selected color to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiMotoColors : MonoBehaviour
{
    [SerializeField] private List<ButtonColor> _buttons;

    private ButtonColor _buttonSelected;

    [SerializeField] private Image _imageColorSelected;
    [SerializeField] private Image _imageColorBuyed;

    private UiMotoSelection _uiMotoSelection;

    [SerializeField]
    private GameObject _btnBuy;

    [SerializeField]
    private GameObject _txtPrice;

    void Start()
    {
        _uiMotoSelection = GetComponentInParent<UiMotoSelection>();
    }

    void Update()
    {

    }

    public void setColorButtons(List<Color> pColors)
    {
        // Colors map to buttons by index: with 5 buttons and 3 colors, buttons 0 to 2 are colored
        // and shown and 3 and 4 are hidden; colors past the last button are ignored.
        int _n = 0;
        foreach (ButtonColor _button in _buttons)
        {
            if (_n < pColors.Count)
            {
                _button.gameObject.SetActive(true);
                _button.setColor(pColors[_n]);
            }
            else
            {
                _button.gameObject.SetActive(false);
            }
            _n++;
        }
    }

    //when a color button is pressed
    public void selectButton(Color pColor)
    {
        bool _buyed = false;
        // The loop doesn't stop at a match, so if several buttons carry the color the last one
        // wins.
        foreach (ButtonColor _button in _buttons)
        {
            if (_button.PaintColor == pColor)
            {
                _imageColorBuyed.transform.localPosition = _button.transform.localPosition; //colorAlreadyBuyed is the color selected
                _imageColorSelected.transform.localPosition = _button.transform.localPosition; //colorSelect is the color button pressed
                _buttonSelected = _button;
                _btnBuy.SetActive(false);
                _txtPrice.SetActive(false);
                _buyed = true;
            }
        }

        // With no matching button both markers fall back to the first button, which needs _buttons
        // to hold at least one entry.
        if (!_buyed)
        {
            _imageColorSelected.transform.localPosition = _buttons[0].transform.localPosition;
            _imageColorBuyed.transform.localPosition = _imageColorSelected.transform.localPosition;
            _buttonSelected = _buttons[0];
        }

        if (_imageColorSelected.transform.localPosition == _imageColorBuyed.transform.localPosition)
        {
            _btnBuy.SetActive(false);
            _txtPrice.SetActive(false);
        }
        else
        {
            _btnBuy.SetActive(true);
            _txtPrice.SetActive(true);
        }

        _uiMotoSelection.changeColor(_buttonSelected.PaintColor);
    }

    public void selectButton(ButtonColor pButton)
    {
        foreach (ButtonColor _button in _buttons)
        {
            if (_button == pButton)
            {
                _imageColorSelected.transform.localPosition = _button.transform.localPosition;
                _buttonSelected = _button;
            }
        }

        // Only x is compared: pressing a button at another x than the owned marker shows the buy
        // UI, and pressing the owned one hides it.
        if (_imageColorSelected.transform.localPosition.x == _imageColorBuyed.transform.localPosition.x)
        {
            _btnBuy.SetActive(false);
            _txtPrice.SetActive(false);
        }
        else
        {
            _btnBuy.SetActive(true);
            _txtPrice.SetActive(true);
        }

        _uiMotoSelection.changeColor(pButton.PaintColor);
    }

    public void buyPaint()
    {
        _uiMotoSelection.goBuyPaintButtons(_buttonSelected.PaintColor);
    }

    public void buyPaintAttend()
    {
        _btnBuy.SetActive(false);
        _txtPrice.SetActive(false);
    }
}
