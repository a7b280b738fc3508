/*
 * Builds the store pack display orders for four player spending groups and chooses which pack to
 * push to the player and whether to push one at all. It reads remote integer properties through
 * BxWrapper with local defaults, flags from Configuration.Instance.Pushiap, the player's group
 * from the Play services stats and purchase state from MyStore. The spender push order advances
 * through a value kept in PlayerPrefs, so it persists between sessions. GiveStarterPack grants
 * free bikes, free drivers and the coins that GetPackCoins reports.
 */
using System.Collections.Generic;
using UnityEngine;
using AlbeTix.Store;

public class PushiapManager 
{
    [SerializeField]
    bool _debug=false;

    /// <summary>
    /// One order list per spending group. GenerateStorePackOrderList clears and refills all four on
    /// every call.
    /// </summary>
    List<eStoreId>  _storePacksOrderChurner = new List<eStoreId>();
    List<eStoreId>  _storePacksOrderNoSpender = new List<eStoreId>();
    List<eStoreId>  _storePacksOrderLowSpender = new List<eStoreId>();
    List<eStoreId>  _storePacksOrderHighSpender = new List<eStoreId>();

    
    /// <summary>
    /// Fixed packs pushed to churners and non-spenders when no starter pack push applies. Nothing
    /// in this class reassigns them.
    /// </summary>
    eStoreId _pushiapPacksChurner = eStoreId.PackCoins1;
    eStoreId _pushiapPacksNoSpender = eStoreId.PackCoins1;

    static PushiapManager g_instance = null;
    public static PushiapManager Instance
    {
        get
        {
            // Created lazily on first access. There is no locking, so this relies on being used
            // from one thread.
            if (g_instance == null) g_instance = new PushiapManager();
            return g_instance;
        }
    }

    public List<eStoreId> GetStorePackOrderList ( ePlayerStatType type)
    {
        // All four lists are rebuilt before one is picked, so remote property and configuration
        // changes show up on every call. The returned list is the internal field itself, and the
        // next call clears and refills that same list.
        GenerateStorePackOrderList();
        
        List<eStoreId>  list;

        switch ( type )
        {
            case ePlayerStatType.noSpender      : list=_storePacksOrderNoSpender; break;
            case ePlayerStatType.lowNPSpenders  : list=_storePacksOrderLowSpender; break;
            case ePlayerStatType.highNPSpenders : list=_storePacksOrderHighSpender; break;
            case ePlayerStatType.churner        : list=_storePacksOrderChurner; break;
            // Any group not listed gets the churner order.
            default                             : list=_storePacksOrderChurner; break;
        }

        return list;
    }

    void GenerateStorePackOrderList()
    {
        // Each value is the position where PackRewarded is inserted in that group's list.
        int  rewardedIndexChurner = BxWrapper.Instance.GetIntProperty("RewardedIndexCH",2);            
        int  rewardedIndexNoSpender = BxWrapper.Instance.GetIntProperty("RewardedIndexNS",2);         
        int  rewardedIndexLowSpender = BxWrapper.Instance.GetIntProperty("RewardedIndexLS",8);            
        int  rewardedIndexHighSpender = BxWrapper.Instance.GetIntProperty("RewardedIndexHS",8);     

        bool showMultiplicadorCoins = Configuration.Instance.Pushiap.GetShowMultiplicadorCoins();       
        
        _storePacksOrderChurner.Clear();
        _storePacksOrderChurner.Add( eStoreId.StarterPack1 );
        _storePacksOrderChurner.Add( eStoreId.StarterPack2 );
        if ( showMultiplicadorCoins ) _storePacksOrderChurner.Add( eStoreId.MultiplicadorCoins );       
        _storePacksOrderChurner.Add( eStoreId.Revives );
        _storePacksOrderChurner.Add( eStoreId.PackCoins1 );
        _storePacksOrderChurner.Add( eStoreId.PackCoins2 );
        _storePacksOrderChurner.Add( eStoreId.PackCoins3 );
        _storePacksOrderChurner.Add( eStoreId.PackCoins4 );
        // Only the upper bound is clamped, so an index past the end appends. Example: without
        // MultiplicadorCoins this list has 7 entries, and the default index 2 puts PackRewarded
        // third, right after StarterPack2.
        if ( rewardedIndexChurner > _storePacksOrderChurner.Count ) 
        { 
            rewardedIndexChurner=_storePacksOrderChurner.Count; 
        }
        _storePacksOrderChurner.Insert( rewardedIndexChurner, eStoreId.PackRewarded );
        
        _storePacksOrderNoSpender.Clear();
        _storePacksOrderNoSpender.Add( eStoreId.StarterPack1 );
        _storePacksOrderNoSpender.Add( eStoreId.StarterPack2 );
        if ( showMultiplicadorCoins ) _storePacksOrderNoSpender.Add( eStoreId.MultiplicadorCoins );       
        _storePacksOrderNoSpender.Add( eStoreId.Revives );
        _storePacksOrderNoSpender.Add( eStoreId.PackCoins1 );
        _storePacksOrderNoSpender.Add( eStoreId.PackCoins2 );
        _storePacksOrderNoSpender.Add( eStoreId.PackCoins3 );
        _storePacksOrderNoSpender.Add( eStoreId.PackCoins4 );
        if ( rewardedIndexNoSpender > _storePacksOrderNoSpender.Count ) 
        { 
            rewardedIndexNoSpender=_storePacksOrderNoSpender.Count; 
        }
        _storePacksOrderNoSpender.Insert( rewardedIndexNoSpender, eStoreId.PackRewarded );        

        // Low spenders see Revives before the optional multiplier, and PackCoins1 last. With the
        // default index 8 and 8 entries, PackRewarded is appended. With 7 entries, the index is
        // clamped to 7 and it is still appended.
        _storePacksOrderLowSpender.Clear();
        _storePacksOrderLowSpender.Add( eStoreId.StarterPack1 );
        _storePacksOrderLowSpender.Add( eStoreId.StarterPack2 );
        _storePacksOrderLowSpender.Add( eStoreId.Revives );
        if ( showMultiplicadorCoins ) _storePacksOrderLowSpender.Add( eStoreId.MultiplicadorCoins );       
        _storePacksOrderLowSpender.Add( eStoreId.PackCoins2 );
        _storePacksOrderLowSpender.Add( eStoreId.PackCoins3 );
        _storePacksOrderLowSpender.Add( eStoreId.PackCoins4 );
        _storePacksOrderLowSpender.Add( eStoreId.PackCoins1 );
        if ( rewardedIndexLowSpender > _storePacksOrderLowSpender.Count ) 
        { 
            rewardedIndexLowSpender=_storePacksOrderLowSpender.Count; 
        }
        _storePacksOrderLowSpender.Insert( rewardedIndexLowSpender, eStoreId.PackRewarded );

        // High spenders get the starter packs and the coin packs in reverse order, largest coin
        // pack first.
        _storePacksOrderHighSpender.Clear();
        _storePacksOrderHighSpender.Add( eStoreId.StarterPack2 );
        _storePacksOrderHighSpender.Add( eStoreId.StarterPack1 );
        _storePacksOrderHighSpender.Add( eStoreId.Revives );
        if ( showMultiplicadorCoins ) _storePacksOrderHighSpender.Add( eStoreId.MultiplicadorCoins );       
        _storePacksOrderHighSpender.Add( eStoreId.PackCoins4 );
        _storePacksOrderHighSpender.Add( eStoreId.PackCoins3 );        
        _storePacksOrderHighSpender.Add( eStoreId.PackCoins2 );
        _storePacksOrderHighSpender.Add( eStoreId.PackCoins1 );
        if ( rewardedIndexHighSpender > _storePacksOrderHighSpender.Count ) 
        { 
            rewardedIndexHighSpender=_storePacksOrderHighSpender.Count; 
        }
        _storePacksOrderHighSpender.Insert( rewardedIndexHighSpender, eStoreId.PackRewarded );        
    }
    
    public bool GetShouldPushPack()
    {
        bool ret = false;

        // This only sets the starting value of ret. For spenders the first branch below always
        // replaces it. For other groups the later branches can only set it to true, so true set
        // here survives.
        if ( _debug)
        {
            Debug.Log("GetShouldPushPack = true");
            ret = true;

        }
        
        ePlayerStatType playerStatType = GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType();
        // Spenders follow the spender flag of GetShowPushIap. Other groups are pushed when either
        // the non-spender starter pack flag or the non-spender push flag is set.
        if ( playerStatType == ePlayerStatType.lowNPSpenders || playerStatType == ePlayerStatType.highNPSpenders )
        {
            ret = Configuration.Instance.Pushiap.GetShowPushIap( true );        
        }
        else if (Configuration.Instance.Pushiap.GetPushStarterPack(false))
        {
            ret = true;        
        }
        else if ( Configuration.Instance.Pushiap.GetShowPushIap( false ) )
        {
            ret = true;   
        }

        return ret;
    }

    public eStoreId GetPackToPush()
    {
        ePlayerStatType playerStatType = GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType();

        eStoreId  pack;

        // Spenders cycle through the packs in order, starting from a value stored in PlayerPrefs.
        if ( playerStatType == ePlayerStatType.lowNPSpenders || playerStatType == ePlayerStatType.highNPSpenders )
        {
            // With nothing stored, 5 is cast to eStoreId and used as is.
            pack = (eStoreId)PlayerPrefs.GetInt("NextPushPack",5);

            eStoreId  nextPack;
            // Cycle: StarterPack1, StarterPack2, then PackCoins1 to PackCoins4, then back to
            // StarterPack1. Any other stored value is treated as StarterPack1 for the next step.
            switch ( pack)
            {
                case eStoreId.StarterPack1 : nextPack = eStoreId.StarterPack2 ; break;
                case eStoreId.StarterPack2 : nextPack = eStoreId.PackCoins1 ; break;
                case eStoreId.PackCoins1   : nextPack = eStoreId.PackCoins2 ; break;
                case eStoreId.PackCoins2   : nextPack = eStoreId.PackCoins3 ; break;
                case eStoreId.PackCoins3   : nextPack = eStoreId.PackCoins4 ; break;
                case eStoreId.PackCoins4   : nextPack = eStoreId.StarterPack1 ; break;
                default : nextPack = eStoreId.StarterPack1 ; break;
            }
            
            // When starter packs are off for spenders, a starter pack turn becomes PackCoins1, and
            // the cycle resumes at PackCoins2.
            if ( pack == eStoreId.StarterPack1 || pack == eStoreId.StarterPack2 )
            {
                if ( !Configuration.Instance.Pushiap.GetPushStarterPack(true ))
                {
                    pack = eStoreId.PackCoins1;
                    nextPack = eStoreId.PackCoins2;
                }
                else
                {
                    // A player who has bought something but not StarterPack2 is shown StarterPack2
                    // in place of StarterPack1. nextPack is left unchanged.
                    if ( MyStore.Instance.GetIapBought() && !((Product) MyStore.Instance.FindProduct ( eStoreId.StarterPack2 )).IsBought() )
                    {
                        pack = eStoreId.StarterPack2;
                    }
                }
            }

            // This is written on every spender call, so each call advances the stored cycle by one
            // step.
            PlayerPrefs.SetInt("NextPushPack", (int)nextPack);            
        }
        else if ( Configuration.Instance.Pushiap.GetPushStarterPack(false) ) //not spender
        {
            //noSpender
            if ( MyStore.Instance.GetIapBought() )
            {
                if ( !((Product) MyStore.Instance.FindProduct ( eStoreId.StarterPack2 )).IsBought()  )
                {
                    pack = eStoreId.StarterPack2;            
                }
                else
                {
                    pack = eStoreId.StarterPack1;
                }
            }
            else
            {
                // Without any purchase, owning StarterPack1 moves the player on to StarterPack2.
                if ( ((Product) MyStore.Instance.FindProduct ( eStoreId.StarterPack1 )).IsBought()  )
                {
                    pack = eStoreId.StarterPack2;            
                }
                else
                {
                    pack = eStoreId.StarterPack1;
                }
            }
        }
        else 
        {
            // No starter pack push: the pack depends only on the group, and unlisted groups use
            // the churner pack.
            switch ( playerStatType )
            {
                case ePlayerStatType.noSpender : pack= _pushiapPacksNoSpender; break;
                case ePlayerStatType.churner   : pack= _pushiapPacksChurner; break;
                default                        : pack= _pushiapPacksChurner; break;
            }
        }
        return pack;
    }

    public int GetPackCoins( eStoreId id)
    {
        int coins = 0;  
        // Coin amounts come from remote properties, with the shown defaults. Ids without a case,
        // such as Revives or MultiplicadorCoins, give 0.
        switch (id)
        {
            case eStoreId.PackRewarded  :     coins=BxWrapper.Instance.GetIntProperty("PackRewardedCoins",1000);break;
            case eStoreId.PackCoins1    :     coins=BxWrapper.Instance.GetIntProperty("PackOneCoins",15000);break;
            case eStoreId.PackCoins2    :     coins=BxWrapper.Instance.GetIntProperty("PackTwoCoins",66000);break;
            case eStoreId.PackCoins3    :     coins=BxWrapper.Instance.GetIntProperty("PackThreeCoins",138000);break;
            case eStoreId.PackCoins4    :     coins=BxWrapper.Instance.GetIntProperty("PackFourCoins",360000);break;
            case eStoreId.StarterPack1  :     coins=BxWrapper.Instance.GetIntProperty("StarterPack1_Coins",25000);break;
            case eStoreId.StarterPack2  :     coins=BxWrapper.Instance.GetIntProperty("StarterPack2_Coins",60000);break;
        } 
        return coins;
    }
    
    public void GiveStarterPack( eStoreId pack)
    {
        // StarterPack1 adds one free bike, one free driver and its coins. Any other id is handled
        // as StarterPack2, with two of each and StarterPack2's coins.
        if ( pack== eStoreId.StarterPack1)
        {
            Configuration.Instance.Bike.SetFreeBikes( Configuration.Instance.Bike.GetFreeBikes() + 1);
            Configuration.Instance.Bike.SetFreeDrivers( Configuration.Instance.Bike.GetFreeDrivers() + 1);
            MyStore.Instance.GiveCoins( Instance.GetPackCoins(eStoreId.StarterPack1), eCurrency.coin1 );
        }
        else
        {
            Configuration.Instance.Bike.SetFreeBikes( Configuration.Instance.Bike.GetFreeBikes() + 2);
            Configuration.Instance.Bike.SetFreeDrivers( Configuration.Instance.Bike.GetFreeDrivers() + 2);
            MyStore.Instance.GiveCoins( Instance.GetPackCoins(eStoreId.StarterPack2), eCurrency.coin1 );
        }
    }
    
    public int GetRevivePackLives()
    {
        // Lives granted by the revive pack, read remotely with a default of 150.
        return BxWrapper.Instance.GetIntProperty("RevivesLivesPack",150);  
    }
}
