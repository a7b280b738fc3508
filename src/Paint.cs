/*
 * Serializable, read-only record pairing an id with a color and its price, filled from serialized
 * data.
 */
using UnityEngine;

[System.Serializable]
public class Paint
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private Color _color;

    [SerializeField]
    private Price _price;

    public Price Price
    {
        get
        {
            return _price;
        }
    }

    public int Id
    {
        get
        {
            return _id;
        }
    }

    public Color Color
    {
        get
        {
            return _color;
        }
    }

}
