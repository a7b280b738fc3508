/*
 * Checks on a fresh device that the store built at boot sells every bike prefab at the prefab's
 * own price, with speed and nitro upgrades at levels 1 to 3 and a paint, and that a bike loaded
 * into a bare scene accelerates and brakes within set fractions of its top speed.
 */
using AlbeTix.Store;
using UnityEngine;
using Xunit;

public class GamePrefabsTests
{
    [Fact]
    public void Store_SellsEveryBike_WithItsUpgradesAndPaint_AtThePrefabPrices()
    {
        World.NewDevice();
        Composition.Register();
        Host.Boot(Composition.FirstScene);
        // The store fills in after boot, so this waits up to 5 s for it and its LotusC01 entry
        // before any lookup.
        Assert.True(Host.RunUntil(() => MyStore.Instance != null && MyStore.Instance.FindCar(eBike.LotusC01) != null, 5f));

        foreach (GameObject prefab in PrefabsList.Instance.getBikes())
        {
            eBike type = prefab.GetComponent<CarController>().getCarType();
            CarAccesories accesories = prefab.GetComponent<CarAccesories>();
            ProductCar car = MyStore.Instance.FindCar(type);
            Assert.Equal(accesories.Price.Quantity, car.Price.Quantity);
            // Nothing is owned on a new device: the tutorial has a first bike to buy.
            Assert.Equal(0, car.stock);
            for (int level = 1; level <= 3; level++)
            {
                // Store levels start at 1 and the prefab's array at 0: level 1 is compared with
                // SpeedUpgrades[0].
                Assert.Equal(accesories.SpeedUpgrades[level - 1].Price.Quantity, MyStore.Instance.FindAccesory(type, eAccesory.Speed, level).Price.Quantity);
                Assert.NotNull(MyStore.Instance.FindAccesory(type, eAccesory.Nitro, level));
            }
            Assert.True(MyStore.Instance.FindAccesory(type, eAccesory.Paint, 0).Price.Quantity > 0);
        }
    }

    [Fact]
    public void Bike_OnFullThrottle_ReachesItsTopSpeedInAFewSeconds_AndBrakes()
    {
        World.NewDevice();
        Composition.Register();
        // An empty scene lets the bike run without the menu.
        Host.RegisterScene("Road", () => { });
        Host.Boot("Road");
        GameObject bike = (GameObject)Object.Instantiate(Resources.Load("Bikes/MotoYamahaR1"));
        CarController car = bike.GetComponent<CarController>();
        // As the AI rival rides: the player's extras (nitro sound, score events) need the race scene.
        car.IsIA = true;
        car.InGame = true;
        Host.Frame();

        car.getInputer().SetAxis(1f, 0f);
        Host.Run(4f);
        float halfway = car.Speedometer.KPH;
        Host.Run(4f);
        // For example, with MaxKPH 200 the speed after 4 s must be 100 to 190, and after 8 s 194
        // to 202.
        Assert.InRange(halfway, 0.5f * car.MaxKPH, 0.95f * car.MaxKPH);
        Assert.InRange(car.Speedometer.KPH, 0.97f * car.MaxKPH, 1.01f * car.MaxKPH);

        // A negative throttle axis brakes: within 2 s the speed must fall below half of MaxKPH.
        car.getInputer().SetAxis(-1f, 0f);
        Host.Run(2f);
        Assert.True(car.Speedometer.KPH < 0.5f * car.MaxKPH);
    }
}
