/*
 * Tests TransactionVirtual on its own, without the engine: coins that cannot cover the price, then
 * coins that can.
 */
using AlbeTix.Store;
using Xunit;

public class StoreTests
{
    [Fact]
    public void Transaction_WithTooFewCoins_ChangesNothing_AndWithEnough_TakesThemOnce()
    {
        Product bike = new Product("M3", null, "bike", "", 0);
        Currency coins = new Currency("coin1", 400, "coins");
        bool? paid = null;
        // 500 is more than the 400 held, so the callback reports false.
        new TransactionVirtual(500, 1, bike, coins, true).Excecute(null, (t, ok) => paid = ok);
        Assert.False(paid);
        Assert.Equal(400, coins.stock);
        Assert.Equal(0, bike.stock);

        coins.stock = 1200;
        new TransactionVirtual(500, 2, bike, coins, true).Excecute(null, (t, ok) => paid = ok);
        Assert.True(paid);
        // Two units at 500 take 1000 of 1200, leaving 200.
        Assert.Equal(200, coins.stock);
        Assert.Equal(2, bike.stock);
    }
}
