using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The chest's loot rolls under a fixed seed: a pass count of picks from its table.
    public class WorldFlowTests
    {
        [Fact]
        public void ChestLootRollsRepeatUnderTheSameSeed()
        {
            int[] Roll(int seed)
            {
                Random.InitState(seed);
                World();
                var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
                Assert.True(chest.IsLootGenerated);
                return chest.generatedLoot.Select(i => i.GetComponent<UI_Item>().itemID).ToArray();
            }

            var first = Roll(11);
            Assert.All(first, id => Assert.Contains(id, new[] { 1, 3, 32 }));
            Assert.InRange(first.Length, 3, 6);
            Assert.Equal(first, Roll(11));
        }
    }
}
