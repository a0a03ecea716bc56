/*
 * Tests the static registries that map a FOV, a subsystem or a camera to a pattern agent, and that
 * dispose agents dropped from a keep-list, plus the per-FOV store of tracking crosses. The Agent
 * helper gives each agent one ColorFinder, whose Disposed flag shows whether a registry released
 * that agent. Each registry test clears the shared registries first, because their contents
 * outlive a single test.
 */
using System.Collections.Generic;
using Xunit;

namespace VisionCommon.Tests
{
    public class PatternRegistryTests
    {
        /// <summary>An agent holding one pattern, so a dispose shows on its finder.</summary>
        static (ColorAgent, ColorFinder) Agent()
        {
            var agent = new ColorAgent(PatternEnv.Fov2);
            var info = new PatternInfo { PatternIndex = new PatternIndex(PatternEnv.Fov2, "F2", 1) };
            // Creating the pattern registers it in the agent; GetPattern then returns that same
            // finder for inspection.
            agent.Create(info);
            return (agent, (ColorFinder)agent.GetPattern(info));
        }

        [Fact]
        public void PatternAgentManagerKeepsFirstAgentAndDisposesUnused()
        {
            PatternEnv.Create();
            PatternAgentManager.Clear();
            var (agent, finder) = Agent();
            var fov1 = new FovInfo(eUnitId.Unit1, "", eSubSysId.SubSys1, "", eFovId.Fov1);
            PatternAgentManager.SetAgent(PatternEnv.Fov2, agent);
            // A second agent for an already registered FOV does not replace the first, as the next
            // assert shows.
            PatternAgentManager.SetAgent(PatternEnv.Fov2, Agent().Item1);
            Assert.Same(agent, PatternAgentManager.GetAgent(PatternEnv.Fov2));
            // Fov1 has no agent of its own, so it counts as new even though it shares Fov2's unit
            // and subsystem.
            Assert.True(PatternAgentManager.IsNewSubSysInfo(fov1));

            // The keep-list still names Fov2, so its agent survives. The next call omits Fov2,
            // which disposes its finder, empties the agent and removes the entry.
            PatternAgentManager.DeleteUnusedAgent(new List<FovInfo> { PatternEnv.Fov2 });
            Assert.False(finder.Disposed);
            PatternAgentManager.DeleteUnusedAgent(new List<FovInfo> { fov1 });
            Assert.True(finder.Disposed);
            Assert.Empty(agent.GetPatterns());
            Assert.Null(PatternAgentManager.GetAgent(PatternEnv.Fov2));
        }

        [Fact]
        public void FovAndCamPatternAgentManagers()
        {
            PatternEnv.Create();
            FovPatternAgentManager.Clear();
            CamPatternAgentManager.Clear();
            var subSys = PatternEnv.Fov2.ToSubSysInfo();
            var (fovAgent, fovFinder) = Agent();
            FovPatternAgentManager.SetAgent(subSys, fovAgent);
            // A freshly converted SubSysInfo finds the agent, so lookups compare keys by value.
            Assert.Same(fovAgent, FovPatternAgentManager.GetAgent(PatternEnv.Fov2.ToSubSysInfo()));
            // The caller walks a copy, so the registry may change meanwhile.
            foreach (var pair in FovPatternAgentManager.GetAgents())
                FovPatternAgentManager.DeleteUnusedAgent(new List<SubSysInfo>());
            Assert.True(fovFinder.Disposed);
            Assert.True(FovPatternAgentManager.IsNewSubSysInfo(subSys));

            // The camera registry answers only in camera mode.
            var (camAgent, camFinder) = Agent();
            CamPatternAgentManager.SetAgent(eCamId.CAM2, camAgent);
            // SetAgent stored the agent while camera mode was off, but GetAgent returns null until
            // the mode is turned on.
            Assert.Null(CamPatternAgentManager.GetAgent(eCamId.CAM2));
            VisionSettingManager.VisionSetting.UseCamPattern = true;
            Assert.Same(camAgent, CamPatternAgentManager.GetAgent(eCamId.CAM2));
            var (cam1Agent, cam1Finder) = Agent();
            CamPatternAgentManager.SetAgent(eCamId.CAM1, cam1Agent);
            // CAM3 has no agent and CAM1 is not listed, so only CAM1 is disposed and removed. An
            // empty keep-list then disposes the CAM2 agent as well.
            CamPatternAgentManager.DeleteUnusedAgent(new List<eCamId> { eCamId.CAM2, eCamId.CAM3 });
            Assert.True(cam1Finder.Disposed);
            Assert.Null(CamPatternAgentManager.GetAgent(eCamId.CAM1));
            CamPatternAgentManager.DeleteUnusedAgent(new List<eCamId>());
            Assert.True(camFinder.Disposed);
            Assert.True(CamPatternAgentManager.IsNewCamId(eCamId.CAM2));
        }

        [Fact]
        public void PatternTrackingKeepsCrossesPerFov()
        {
            var fov = new FovInfo(eUnitId.Unit2, "", eSubSysId.SubSys2, "", eFovId.Fov3);
            // A FOV with no crosses gives null here, while after Clear it gives an empty list.
            Assert.Null(PatternTrackingManager.GetCrosses(fov));
            for (int i = 1; i <= 3; i++)
                PatternTrackingManager.AddCross(fov, new Cross(new ImagePoint(i, 0)));

            // The second argument limits the result to the most recent crosses; 0 returns all
            // three. With 2, the last two come back in insertion order (x = 2, 3).
            Assert.Equal(3, PatternTrackingManager.GetCrosses(fov, 0).Count);
            var last = PatternTrackingManager.GetCrosses(fov, 2);
            Assert.Equal(new[] { 2.0, 3.0 }, new[] { last[0].Origin.X, last[1].Origin.X });
            PatternTrackingManager.Clear(fov);
            Assert.Empty(PatternTrackingManager.GetCrosses(fov));
        }
    }
}
