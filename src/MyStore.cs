/*
 * Runs a game store as a scene singleton. Start builds the catalogue from the serialized IAP
 * products plus one car, accessory and driver product per prefab, and registers two coin
 * currencies. It then loads saved stock, grants every item whose price quantity is zero and starts
 * platform billing. Purchases go through TransactionVirtual or the billing purchaser, and grants
 * add stock directly; most paths end in SaveStorage. getByteSave and setByte move the stock that
 * is above zero to and from a byte array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using AlbeTix.Store;
using UnityIAP;

/// <summary>
/// The price string and price are filled from billing in OnInitializeStoreIAP and are not read back
/// from storage here.
/// </summary>
[System.Serializable]
public class ProductIAP : Product
{
	[SerializeField]
	private string _LocalizedPriceString;

	[SerializeField]
	private float _Price;

	[SerializeField]
	private bool _removeAds;

	public string LocalizedPriceString{get{return _LocalizedPriceString;} set {_LocalizedPriceString = value;}}
	public float Price{get{return _Price;} set {_Price = value;}}
	public bool RemoveAds{get{return _removeAds;} set {_removeAds = value;}}
}


[System.Serializable]
public class ProductCar : Product
{
	[SerializeField]
	private eBike _carType;
	
	[SerializeField]
	private Price _Price;

	public ProductCar(string id, IAPIdProvider iaps, string name, string description, float quantity, eBike pType, Price pPrice) : base(id, iaps, name, description, quantity)
	{
		_carType = pType;
		_Price = pPrice;
	}

	public eBike CarType{get{return _carType;}}
	public Price Price{get{return _Price;}}
}

[System.Serializable]
public class ProductDriver : Product
{
	[SerializeField]
	private eDriver _driverType;
	
	[SerializeField]
	private Price _Price;
	
	public ProductDriver(string id, IAPIdProvider iaps, string name, string description, float quantity, eDriver pType, Price pPrice) : base(id, iaps, name, description, quantity)
	{
		_driverType = pType;
		_Price = pPrice;
	}

	public eDriver DriverType{get{return _driverType;}}
	public Price Price{get{return _Price;}}
}


[System.Serializable]
public class ProductAccesory : Product
{
	[SerializeField]
	private eBike _carType;
	
	[SerializeField]
	private eAccesory _accesoryType;
	
	[SerializeField]
	private int _index;
	
	[SerializeField]
	private Price _Price;

	public ProductAccesory(string id, IAPIdProvider iaps, string name, string description, float quantity, eBike pCar, eAccesory pAccesory, int pIndex, Price pPrice) : base(id, iaps, name, description, quantity)
	{
		_carType = pCar;
		_accesoryType = pAccesory;
		_index = pIndex;
		_Price = pPrice;
	}

	public Price Price{get{return _Price;}}
	public int Index{get{return _index;}}
	public eBike CarType{get{return _carType;}}
	public eAccesory AccesoryType{get{return _accesoryType;}}
}

/// <summary>
/// Catalogue lists are serialized, but AddProducts appends the generated car, accessory and driver
/// entries to them at every Start.
/// </summary>
public class MyStore : Store
{
	static private MyStore _instance;

	[SerializeField]
	private ProductIAP[] _products;

	[SerializeField]
	private List<ProductCar> _cars;
	
	[SerializeField]
	private List<ProductDriver> _drivers;
	
	[SerializeField]
	private List<ProductAccesory> _accesories;
	
	[SerializeField]
	private List<Currency> _currencies;

	StoragePlayerPrefs _storagePlayerPrefs;

	private UnityIAPPurchaser _storeIAP;

	private Action<bool> _buyAccesoryCallback = null;

	static public MyStore Instance
	{
		get
		{
			if (_instance == null)
			{
				// Looks the store up in the scene once and caches it; returns null when none
				// exists.
				_instance = GameObject.FindObjectOfType<MyStore>();
			}

			return _instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Must run before Load and SaveStorage, which iterate over the registered products.
		AddProducts();
		
		// Both coins start at zero stock with an empty name; Load then overwrites the stock from
		// storage.
		_currencies.Add(new Currency ( eCurrency.coin1.ToString(), 0, string.Empty) );
		_currencies.Add(new Currency ( eCurrency.coin2.ToString(), 0, string.Empty) );
		
		AddCurrency(_currencies);
		
		// Load, CheckInitialStoreStock and SaveStorage all use this component, so it has to be
		// fetched first.
		_storagePlayerPrefs = GetComponentInChildren<StoragePlayerPrefs>();
		
		Load();

		// Runs after Load, so a free item ends with stock exactly 1 even if storage held a higher
		// count.
		CheckInitialStoreStock ();

		InitializeStoreIAP ();
	}

	void InitializeStoreIAP()
	{
		_storeIAP = UnityIAPPurchaser.Instance;

		// If no purchaser exists, billing is never initialised and IAP prices stay at their
		// serialized values.
		if (_storeIAP != null)
		{
			List<UnityIAPProductIDs> productIAPList = new List<UnityIAPProductIDs>();

			foreach(ProductIAP p in _products)
			{
				// Only IAP products are registered, each under its own id paired with its Google
				// Play id.
				if (p.IsIAP ())
				{
					productIAPList.Add(new UnityIAPProductIDs (p.id, p.iapIdProvider.googlePlay));
				}
			}
			
			_storeIAP.InitializePurchasing(productIAPList, OnInitializeStoreIAP);
		}
	}

	/// <summary>
	/// Ignores the success flag and queries a price for every product in the array.
	/// </summary>
	void OnInitializeStoreIAP(bool p)
	{
		foreach (ProductIAP p2 in _products)
		{
			p2.LocalizedPriceString = _storeIAP.GetProductLocalizedPriceString(p2.id);
			p2.Price = _storeIAP.GetProductPrice(p2.id);
		}
	}

	public void CheckInitialStoreStock()
	{
		//Bike Instantiate
		foreach(GameObject g in PrefabsList.Instance.getBikes())
		{
			CarAccesories ds = g.GetComponent<CarAccesories>();
			eBike type = ds.GetComponent<CarController>().getCarType();

			// A price quantity of 0 marks the item as free, so it is owned from the start.
			if(ds.Price.Quantity == 0)
			{
				// FindCar returns null when no product matches the type.
				MyStore.Instance.FindCar(type).stock = 1;
			}

			foreach(Upgrade u in ds.SpeedUpgrades)
			{
				if(u.Price.Quantity == 0)
				{
					MyStore.Instance.FindAccesory(type, eAccesory.Speed, u.Level).stock = 1;
				}
			}

			foreach(Upgrade u in ds.HandlingUpgrades)
			{
				if(u.Price.Quantity == 0)
				{
					MyStore.Instance.FindAccesory(type, eAccesory.Handling, u.Level).stock = 1;
				}
			}

			foreach(Upgrade u in ds.BrakeUpgrades)
			{
				if(u.Price.Quantity == 0)
				{
					MyStore.Instance.FindAccesory(type, eAccesory.Brake, u.Level).stock = 1;
				}
			}

			foreach(Upgrade u in ds.NitroUpgrades)
			{
				if(u.Price.Quantity == 0)
				{
					MyStore.Instance.FindAccesory(type, eAccesory.Nitro, u.Level).stock = 1;
				}
			}
		}

		//Driver Instantiate
		foreach(GameObject g in PrefabsList.Instance.getDrivers())
		{
			CarDriver cd = g.GetComponent<CarDriver>();
			eDriver type = cd.DriverType;

			if(cd.Price.Quantity == 0)
			{
				MyStore.Instance.FindDriver(type).stock =  1;
			}
		}


		// Commits the grants made above.
		SaveStorage ();
	}

	// Update is called once per frame
	void Update () 
	{

	}
	
	void OnDestroy()
	{
		SaveStorage();
		
		// Saves first, then clears the static reference only when it points to this object, so
		// another store's reference is kept.
		if ( _instance == this)
		{
			_instance = null;
		}
	}
	
	/// <summary>
	/// Logs the ids that had stock, then zeroes every product and currency and saves.
	/// </summary>
	public void Reset()
	{
		Debug.Log ("Reset store - id con stock:");
		foreach (Product p in products )
		{

			if (p.stock > 0)
				Debug.Log (p.id);
			p.stock = 0;

		}
		
		foreach (Currency p in _currencies )
		{
			p.stock = 0;
		}
		
		SaveStorage();
	}
	
	private void AddProducts()
	{
		foreach (Product p in _products )
		{
			AddProduct(p);
		}

		//Bike Instantiate
		foreach (GameObject g in PrefabsList.Instance.getBikes())
		{
			eBike type = g.GetComponent<CarController>().getCarType();
			
			// Ids come from the enum's integer value: a bike type of 3 gives "M3", its speed level
			// 2 gives "M3S2" and its paint gives "M3P".
			ProductCar pc = new ProductCar("M"+(int)type, new IAPIdProvider(), type.ToString(), string.Empty, 0, type, g.GetComponent<CarAccesories>().Price);
			_cars.Add(pc);
			
			CarAccesories v = g.GetComponent<CarAccesories>();

			foreach(Upgrade u in v.SpeedUpgrades)
			{
				ProductAccesory pa = new ProductAccesory("M"+(int)type+"S"+u.Level, new IAPIdProvider(), string.Empty, string.Empty, 0, type, eAccesory.Speed, u.Level, u.Price);
				_accesories.Add(pa);
			}
			foreach(Upgrade u in v.HandlingUpgrades)
			{
				ProductAccesory pa = new ProductAccesory("M"+(int)type+"H"+u.Level, new IAPIdProvider(), string.Empty, string.Empty, 0, type, eAccesory.Handling, u.Level, u.Price);
				_accesories.Add(pa);
			}
			foreach(Upgrade u in v.BrakeUpgrades)
			{
				ProductAccesory pa = new ProductAccesory("M"+(int)type+"B"+u.Level, new IAPIdProvider(), string.Empty, string.Empty, 0, type, eAccesory.Brake, u.Level, u.Price);
				_accesories.Add(pa);
			}
			foreach(Upgrade u in v.NitroUpgrades)
			{
				ProductAccesory pa = new ProductAccesory("M"+(int)type+"N"+u.Level, new IAPIdProvider(), string.Empty, string.Empty, 0, type, eAccesory.Nitro, u.Level, u.Price);
				_accesories.Add(pa);
			}
			
			
			// Paint has a single entry per bike, at index 0, priced from PaintPrice.
			ProductAccesory a = new ProductAccesory("M"+(int)type+"P", new IAPIdProvider(), string.Empty, string.Empty, 0, type, eAccesory.Paint, 0, v.PaintPrice);
			_accesories.Add(a);
		}
		
		//Driver Instantiate
		foreach (GameObject g in PrefabsList.Instance.getDrivers())
		{
			eDriver type = g.GetComponent<CarDriver>().DriverType;
			
			// Drivers use a "D" prefix, so type 2 gives "D2".
			ProductDriver pd = new ProductDriver("D"+(int)type, new IAPIdProvider(), type.ToString(), string.Empty, 0, type, g.GetComponent<CarDriver>().Price);
			_drivers.Add(pd);			
		}
		
		// Products are registered only after the lists are complete, in the order cars,
		// accessories, drivers.
		foreach (ProductCar p in _cars)
		{
			AddProduct(p);
		}

		foreach (ProductAccesory p in _accesories)
		{
			AddProduct(p);
		}
		
		foreach (ProductDriver p in _drivers)
		{
			AddProduct(p);
		}
	}
	
	public void SaveStorage()
	{
		// Writes every product by id, then both coins; the final Save call commits the batch.
		foreach (Product p in products )
		{
			_storagePlayerPrefs.SetProduct( p.id, p.Serialize() );
		}
		
		Currency c = FindCurrency(eCurrency.coin1);
		_storagePlayerPrefs.SetCurrency( c.id, c.Serialize() );
		c = FindCurrency(eCurrency.coin2);
		_storagePlayerPrefs.SetCurrency( c.id, c.Serialize() );
		
		_storagePlayerPrefs.Save();
	}
	
	private void Load()
	{
		foreach (Product p in products )
		{
			// Passes the current serialized values as the fallback argument; a null result leaves
			// the product unchanged, because Deserialize returns early on null.
			p.Deserialize( _storagePlayerPrefs.GetProduct(p.id, p.Serialize()) );
		}
		
		Currency c = FindCurrency(eCurrency.coin1);
		c.Deserialize( _storagePlayerPrefs.GetCurrency(c.id, c.Serialize()) );
		c = FindCurrency(eCurrency.coin2);
		c.Deserialize( _storagePlayerPrefs.GetCurrency(c.id, c.Serialize()) );
	}

	public void BuyProduct(string pId, float pPrice, eCurrency pCoin, TransactionVirtual.ExcecuteDelegate pCallback)
	{
		Product p = FindProduct(pId);

		TransactionVirtual t = new TransactionVirtual(pPrice, 1, p, FindCurrency(pCoin), true);
		t.Excecute( this, pCallback );

		// The price is cast to int for reporting, so 4.9 is reported as 4.
		NortaVoController.Instance.ItemBuy (pId, (int)pPrice);
		
		// Saves straight after Excecute returns, whatever the transaction result.
		SaveStorage();
	}

	public void BuyCar(eBike pCar, int pPrice, eCurrency pCoin, TransactionVirtual.ExcecuteDelegate pCallback)
	{
		ProductCar p = FindCar(pCar);

		TransactionVirtual t = new TransactionVirtual(pPrice, 1, p, FindCurrency(pCoin), true);
		t.Excecute( this, pCallback );
		GameMessenger.Broadcast(GameMessageType.buybike);
		NortaVoController.Instance.ItemBuy (pCar.ToString(), pPrice);
		
		SaveStorage();
	}
	
	public void BuyDriver(eDriver pDriver, int pPrice, eCurrency pCoin, TransactionVirtual.ExcecuteDelegate pCallback)
	{
		ProductDriver p = FindDriver(pDriver);

		TransactionVirtual t = new TransactionVirtual(pPrice, 1, p, FindCurrency(pCoin), true);
		t.Excecute( this, pCallback );
		GameMessenger.Broadcast(GameMessageType.buydriver);
		NortaVoController.Instance.ItemBuy (pDriver.ToString(), pPrice);

		SaveStorage();
	}
	
	/// <summary>
	/// Asks billing for the product. Only a paid purchase is recorded (the product's stock, which
	/// IsBought reads, and HasBought); the callback then grants what the pack holds.
	/// </summary>
	public void BuyIAPProduct(eStoreId pProduct, Action<bool> callback)
	{
		_storeIAP.BuyProduct(pProduct.ToString(), delegate (bool paid)
		{
			if (paid)
			{
				if (PlayerPrefs.GetInt ("HasBought", 0) == 0)
				{
					PlayerPrefs.SetInt("HasBought", 1);
				}
				FindProduct(pProduct).stock += 1;
				SaveStorage();
			}

			if (callback != null)
				callback(paid);
		});
	}
	
	public void BuyAccesory (eBike pCar, eAccesory pAccesory, int pIndex, Action<bool> pCallback)
	{
		// The caller's callback is kept in a field; a second call before the transaction reports
		// back replaces the first one.
		_buyAccesoryCallback = pCallback;

		ProductAccesory p = FindAccesory (pCar, pAccesory, pIndex);

		// Paint purchases are the only ones that pass false for ads.
		bool showAds = (pAccesory == eAccesory.Paint) ? false : true;

		// Price and coin come from the stored product, not from the caller.
		TransactionVirtual t = new TransactionVirtual(p.Price.Quantity, 1, p, FindCurrency(p.Price.Currency), showAds);
		t.Excecute( this, buyAccesoryCallback );

		NortaVoController.Instance.ItemBuy (pCar.ToString () + " " + pAccesory.ToString () + " " + pIndex, p.Price.Quantity);
	}
	
	/// <summary>
	/// Forwards the result and clears the field, then broadcasts a paint change for paint items
	/// even if the purchase failed, and saves.
	/// </summary>
	void buyAccesoryCallback(TransactionVirtual t, bool p)
	{
		if (_buyAccesoryCallback != null)
			_buyAccesoryCallback(p);

		_buyAccesoryCallback = null;

		if (((ProductAccesory)t.product).AccesoryType == eAccesory.Paint)
		{
			GameMessenger.Broadcast(GameMessageType.changepaint);
		}
		
		SaveStorage();
	}

	public void GiveCoins(float pQuantity, eCurrency pCoin)
	{
		FindCurrency(pCoin).stock += pQuantity;
		SaveStorage();

		// The quantity is cast to int for reporting, so 2.5 coins are reported as 2.
		NortaVoController.Instance.ItemWin (pCoin.ToString (), (int)pQuantity);
	}
	
	public void GiveCar (eBike pType)
	{
		// FindCar returns null for an unknown type.
		FindCar(pType).stock += 1;
		SaveStorage();
		NortaVoController.Instance.ItemWin (pType.ToString (), 1);
	}
	
	public void GiveAccesory (eBike pCar, eAccesory pAccesory, int pIndex)
	{
		FindAccesory (pCar, pAccesory, pIndex).stock += 1;
		SaveStorage();
		NortaVoController.Instance.ItemWin (pCar.ToString () + " " + pAccesory.ToString () + " " + pIndex, 1);
	}
	
	public void GiveDriver (eDriver pType)
	{
		FindDriver(pType).stock += 1;
		SaveStorage();
		NortaVoController.Instance.ItemWin (pType.ToString (), 1);
	}
	
	public Currency FindCurrency(eCurrency currency )
	{
		return FindCurrency( currency.ToString() );
	}
	
	public ProductCar FindCar(eBike pType )
	{
		foreach(ProductCar p in _cars)
		{
			if (p.CarType == pType)
			{
				return p;
			}
		}
		
		return null;
	}
	
	public ProductAccesory FindAccesory(eBike pCar, eAccesory pAccesory, int pLevel )
	{
		ProductAccesory pa = null;

		// Has no early exit, so the last entry matching car, kind and level wins; returns null
		// when none matches.
		foreach(ProductAccesory p in _accesories)
		{
			if (p.CarType == pCar && p.AccesoryType == pAccesory && p.Index == pLevel)
			{
				pa = p;
			}
		}
		
		return pa;
	}
	
	public ProductDriver FindDriver(eDriver pType )
	{
		foreach(ProductDriver p in _drivers)
		{
			if (p.DriverType == pType)
			{
				return p;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Matches the product id against the enum name.
	/// </summary>
	public ProductIAP FindProduct(eStoreId id )
	{
		foreach (ProductIAP p in _products)
		{
			if (p.id == id.ToString())
			{
				return p;
			}
		}

		return null;
	}

	public bool GetIapBought()
	{
		bool bought = false;
		
		// True if any IAP product reports itself bought.
		foreach (ProductIAP p in _products)
		{
			if (p.IsBought())
			{
				bought = true;
			}
		}
		
		return bought;
	}

	public byte[] getByteSave()
	{
		StoreInventorySerializer s = GetComponent<StoreInventorySerializer>();
		// Empty bytes empty the serializer, so what an earlier save or load left in it is not saved again.
		s.DeserializeFromByteArray(null);
		
		// Only items with stock above zero are exported, so zero-stock items are absent from the
		// bytes.
		foreach (Product p in products )
		{
			if (p.stock > 0)
				s.SetProduct( p.id, p.Serialize() );
		}

		foreach (Currency p in currencies )
		{
			if (p.stock > 0)
				s.SetCurrency( p.id, p.Serialize() );
		}

		return s.SerializeToByteArray();
	}

	/// <summary>
	/// Applies only the entries present in the bytes; anything missing keeps its current stock. The
	/// values reach PlayerPrefs only at the next SaveStorage.
	/// </summary>
	public void setByte(byte[] pByte)
	{
		Debug.Log ("mystore setByte(): " + pByte);

		StoreInventorySerializer s = GetComponent<StoreInventorySerializer>();
		s.DeserializeFromByteArray (pByte);

		Debug.Log ("setByte store products:" );

		foreach (KeyValuePair<string, Dictionary<string, string>> p in s.products)
		{
			FindProduct(p.Key).Deserialize (p.Value);
			Product cp = FindProduct(p.Key);

			Debug.Log (cp.id + " " + cp.stock);


		}

		Debug.Log ("currencies");

		foreach (KeyValuePair<string, Dictionary<string, string>> p in s.currencies)
		{
			FindCurrency(p.Key).Deserialize (p.Value);
			Currency cp = FindCurrency(p.Key);
			
			Debug.Log (cp.id + " " + cp.stock);
		}
	}

	public bool GetAnyBikeBought()
	{
		bool buyAnyBike = false;
		
		// Stops at the first car with stock above zero.
		foreach(ProductCar p in _cars)
		{
			if (p.stock > 0)
			{
				buyAnyBike = true;
				break;
			}
		}
		
		return buyAnyBike;
	}
	
	public bool GetAnyDriverBought()
	{
		bool buyAnyDriver = false;
		
		foreach(ProductDriver p in _drivers)
		{
			if (p.stock > 0)
			{
				buyAnyDriver = true;
				break;
			}
		}
		
		return buyAnyDriver;
	}
}
