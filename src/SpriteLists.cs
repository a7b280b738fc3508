/*
 * Exposes two inspector-assigned lists, bike icons and achievement sprites, through read-only
 * properties that return the same list instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteLists : MonoBehaviour
{
    [SerializeField]
    private List<sMotoImage> _bikeIcons;

    [SerializeField]
    private List<Sprite> _achievementsImages;

    public List<sMotoImage> BikeIcons
    {
        get
        {
            return _bikeIcons;
        }
    }

    public List<Sprite> AchievementsImages
    {
        get
        {
            return _achievementsImages;
        }
    }
}
