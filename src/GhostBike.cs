/*
 * Plain data holder for one recorded run. It stores the bike, driver, player details, colour,
 * weather, night flag and traffic seed, plus the list of timed states that GhostBikeController
 * interpolates between.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostBike
{
    private eBikeCategory _category;
    private eBike _bike;
    private eDriver _driver;

    private Color _color;
    private float _time;
    private string _playerName;
    private string _country;

    /// <summary>
    /// Seed for the traffic spawner; Game copies it so a replay sees the same traffic seed it was
    /// recorded with.
    /// </summary>
    private int _trafficSeed;

    private eWeather _weather;
    private bool _night;

    /// <summary>
    /// Timed snapshots, expected in ascending time order. GhostBikeController reads the first two
    /// at start, so a replayed ghost needs at least two states.
    /// </summary>
    List<sGhostState> _states;

    /// <summary>
    /// Starts with an empty state list so that recording can append to it; the States setter can
    /// replace the whole list.
    /// </summary>
    public GhostBike()
    {
        _states = new List<sGhostState>();
    }

    public eBikeCategory Category
    {
        get
        {
            return _category;
        }
        set
        {
            _category = value;
        }
    }

    public eBike Bike
    {
        get
        {
            return _bike;
        }
        set
        {
            _bike = value;
        }
    }

    public eDriver Driver
    {
        get
        {
            return _driver;
        }
        set
        {
            _driver = value;
        }
    }

    /// <summary>
    /// Its value type is separate from UnityEngine.Time, which this class does not use.
    /// </summary>
    public float Time
    { 
        get
        {
            return _time;
        }
        set
        {
            _time = value;
        }
    }

    public string PlayerName
    {
        get
        {
            return _playerName;
        }
        set
        {
            _playerName = value;
        }
    }

    public string Country
    {
        get
        {
            return _country;
        }
        set
        {
            _country = value;
        }
    }

    public List<sGhostState> States
    {
        get
        {
            return _states;
        }
        set
        {
            _states = value;
        }
    }
    public Color Color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }

    public int TrafficSeed
    {
        get
        {
            return _trafficSeed;
        }
        set
        {
            _trafficSeed = value;
        }
    }

    public eWeather Weather
    {
        get
        {
            return _weather;
        }
        set
        {
            _weather = value;
        }
    }

    public bool Night
    {
        get
        {
            return _night;
        }
        set
        {
            _night = value;
        }
    }
}
