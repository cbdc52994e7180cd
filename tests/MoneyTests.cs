/*
 * Checks the shown balance, reward credits, purchase limits and the zero floor of the balance.
 */
using Xunit;

public class MoneyTests : Play
{
    [Fact]
    public void BalanceShowsRewardsAddAndTooHighAPriceOpensTheNoMoneyPanel()
    {
        Run("cheat money 120");
        Assert.Equal("120", TextOf("Money"));
        Run("click Play", "click FreeMoney");
        // 120 plus the free-money reward gives 170.
        Assert.Equal("170", TextOf("ShopMoney"));
        Run("click Hammer");
        Assert.Single(Active("NoMoneyPanel"));
        Assert.Equal(170, MoneyController.Instance.Money);
        Run("click GetReward");
        Assert.Empty(Active("NoMoneyPanel"));
        // The reward adds 100 more, 170 to 270, and the saved value follows.
        Assert.Equal("270", TextOf("ShopMoney"));
        Assert.Equal(270, Saved.MONEY);
    }

    [Fact]
    public void BuyingAtExactlyTheBalanceIsAllowedAndTheBalanceNeverGoesBelowZero()
    {
        Run("cheat money 150", "click Play", "click Axe");
        Assert.Equal(0, MoneyController.Instance.Money);
        Assert.Empty(Active("NoMoneyPanel"));
        // Spending 150 at a price of 150 leaves 0, so even a price of 1 fails and opens the panel.
        Assert.False(MoneyController.Instance.BuyItem(1));
        Assert.Single(Active("NoMoneyPanel"));
        Run("cheat money -40");
        // A negative cheat larger than the balance stops at 0.
        Assert.Equal(0, MoneyController.Instance.Money);
        Assert.Equal("0", TextOf("ShopMoney"));
    }
}
