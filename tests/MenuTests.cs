using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : Harness
    {
        [Fact]
        public void OnlineStageIsTheStageAtItsRecordedNumber()
        {
            Do("press Submit");
            var stageSelect = Script<StageSelect>();
            for (int i = 0; i < 20; i++)
            {
                string name = stageSelect.OnlineStageSelect();
                Assert.Equal(StageSelect.stageNames2[StageSelect.onlineStageNumber], name);
            }
            Assert.Equal(12, StageSelect.stageNames2.Length);
        }
    }
}
