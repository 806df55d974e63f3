using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start and the player's saved data (wallet, settings, upgrades, planes, ...).</summary>
    public class DataTests
    {
        public DataTests() { Play.Fresh(); }

        [Fact]
        public void StartReachesTheMenu()
        {
            Assert.Equal("Menu", Play.Run("scene")[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WalletAddsSpendsAndPersists()
        {
            Assert.Equal("1", Play.Call("GameUnit.NormalBoxTicketNumber"));
            int fails = 0;
            GameUnit.StarUpdateFail += () => fails++;
            Play.Run("call GameUnit.AddStar 700", "call GameUnit.AddGem 30", "call GameUnit.AddSpinTicket 2");
            Assert.Equal("True", Play.Call("GameUnit.MinusStar 200"));
            Assert.Equal("False", Play.Call("GameUnit.MinusStar 600"));
            Assert.Equal(1, fails);
            Play.Restart();
            Assert.Equal("500", Play.Call("GameUnit.StarNumber"));
            Assert.Equal("30", Play.Call("GameUnit.GemNumber"));
            Assert.Equal("2", Play.Call("GameUnit.SpinTicketNumber"));
        }
    }
}
