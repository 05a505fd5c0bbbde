/*
 * Checks that a scene region's player-start ability gives the test actor template for its force,
 * and that a force with no matching start gets template 1.
 */
using CommonAI.Zone.ZoneEditor;
using Xunit;

namespace CommonAIEditor.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TestActorComesFromTheForcesStartRegionElseTemplate1()
        {
            var scene = new SceneData();
            scene.Regions.Add(new RegionData());
            scene.Regions[0].Abilities.Add(new PlayerStartAbilityData() { START_Force = 2, TestActorTemplateID = 5 });
            Assert.Equal(5, Editor.GetTestActorTemplateID(scene, 2));
            Assert.Equal(1, Editor.GetTestActorTemplateID(scene, 0));
        }
    }
}
