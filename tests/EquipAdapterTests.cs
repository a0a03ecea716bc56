/*
 * Checks the EquipAdapter singleton's default wiring, the generic motion and position managers,
 * the sequence-adapter lookups and the version print. The managers keep the first registration for
 * a key and ignore later ones until the key is cleared. Unknown keys get an error code, null or a
 * caller-supplied fallback. RecordingMotion and TestSeqAdapter are private doubles whose answers
 * differ from the defaults, so each assert shows which registration actually ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aurora.Api;
using Aurora.Api.Devices;
using Xunit;

namespace VisionCommon.Tests
{
    public class EquipAdapterTests
    {
        [Fact]
        public void InstanceWiresDefaultsForEveryRecipeFovAndSubsystem()
        {
            var env = TestEnv.Create();
            env.RecipeManager[VisionKeys.VisionRecipeKey] = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            // Clears the singleton field so that Instance is built against this test's recipe
            // instead of being reused from an earlier test.
            StaticState.Set(typeof(EquipAdapter), "instance", null);

            var adapter = EquipAdapter.Instance;

            Assert.Same(adapter, EquipAdapter.Instance);
            // With nothing registered, the defaults give simulation mode, a return of 0 from
            // trigger and alarm, no machine pattern types, and a DefaultMotion and
            // DefaultPositionAdapter for each recipe FOV.
            Assert.True(adapter.EquipMode.IsSimulMode());
            Assert.Equal(0, adapter.EquipTrigger.SetTrigger());
            Assert.Equal(0, adapter.VisionAlarm.SetAlarm(eVisionAlarmCode.CAMERA_GRAB_ERROR));
            Assert.Empty(adapter.MachinePatternManager.GetMachinePatternTypes());
            foreach (var fov in VisionRecipeManager.GetFovInfos())
            {
                Assert.IsType<DefaultMotion>(adapter.TeachingMotionManager.GetMotion(fov));
                Assert.IsType<DefaultPositionAdapter>(adapter.PositionManager.GetAdapter(fov));
            }
            var subSys = VisionRecipeManager.GetSubSysInfos()[0];
            Assert.Equal(0, adapter.AlignMotionManager.AbsMove(subSys, new Position { X = 1 }));
            var seqAdapter = adapter.MachineSeqManager.GetAdapter(subSys);
            Assert.Equal("DefaultSeqAdapter", seqAdapter.GetType().Name);
            DoAction fallback = new DefaultActionNode().ActionNode;
            // For an unregistered name, the default sequence adapter returns the fallback it is
            // given for an action node and null for a decision node.
            Assert.Same(fallback, seqAdapter.GetActionNode("Grab", fallback));
            Assert.Null(seqAdapter.GetDecisionNode("Branch"));
        }

        [Fact]
        public void MotionManagerSendsMovesToTheRegisteredMotionOnly()
        {
            var manager = new MotionManager<string>();
            var motion = new RecordingMotion();
            // The first registration wins, so the DefaultMotion set next is ignored and all moves
            // reach RecordingMotion, each returning its 1.
            manager.SetMotion("fov", motion);
            manager.SetMotion("fov", new DefaultMotion());

            Assert.Equal(1, manager.RelMove("fov", new Position { X = 2 }));
            Assert.Equal(1, manager.AbsMove("fov", new Position { Y = 3 }));
            Assert.Equal(1, manager.MovePosition("fov", ePositionType.Teaching));
            Assert.Equal(new[] { "Rel 2", "Abs 3", "Teaching" }, motion.Moves);
            // Y is 3 because AbsMove replaced the stored position with the one passed in.
            Assert.Equal(3, manager.GetPosition("fov").Y);

            // Every move for an unregistered key returns -2000, and GetPosition returns null.
            Assert.Equal(-2000, manager.RelMove("other", new Position()));
            Assert.Equal(-2000, manager.AbsMove("other", new Position()));
            Assert.Equal(-2000, manager.MovePosition("other", ePositionType.Ready));
            Assert.Null(manager.GetPosition("other"));

            // Clearing frees the key, so the next SetMotion takes effect and DefaultMotion returns
            // 0.
            manager.ClearMotion("fov");
            manager.SetMotion("fov", new DefaultMotion());
            Assert.Equal(0, manager.RelMove("fov", new Position()));
        }

        [Fact]
        public void PositionAndSequenceLookupsKeepTheFirstEntryAndFallBack()
        {
            // PositionManager also keeps the first adapter for a key, and an unknown key gives a
            // null position.
            var positions = new PositionManager<int>();
            var first = new DefaultPositionAdapter();
            positions.SetAdapter(1, first);
            positions.SetAdapter(1, new DefaultPositionAdapter());
            Assert.Same(first, positions.GetAdapter(1));
            Assert.Null(positions.GetPosition(2, ePositionType.Ready));

            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U"), eSubSysId.SubSys1, "S");
            var seqs = new MachineSeqManager();
            var adapter = new TestSeqAdapter();
            // With nothing registered, GetAdapter returns the fallback passed in.
            Assert.Same(adapter, seqs.GetAdapter(subSys, adapter));
            seqs.SetAdapter(subSys, adapter);
            seqs.SetAdapter(subSys, new TestSeqAdapter());
            // A newly built SubSysInfo with equal fields finds the adapter, so keys are compared
            // by value.
            Assert.Same(adapter, seqs.GetAdapter(new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U"), eSubSysId.SubSys1, "S")));

            // TestSeqAdapter registered Grab twice. The first, failing node was kept, so the
            // message is "no".
            Assert.Equal("no", adapter.GetActionNode("Grab")(null, "Grab", null).Message);
            Assert.True(new DefaultActionNode().ActionNode(null, "x", null).IsOk);
            Assert.Equal("Left", adapter.GetDecisionNode("Which")(null, "Which", new[] { "Left", "Right" }, null));
        }

        [Fact]
        public void VersionPrintLogsNameAndVersion()
        {
            string log = StaticState.CaptureConsole(() => VersionChecker.Print(typeof(EquipAdapter).Assembly.GetName()));
            // The expected line is the assembly name, " : v", and then the version.
            Assert.Contains("VisionCommon : v1.0.0.0", log);
        }

        /// <summary>
        /// Records each call as text and returns 1 instead of DefaultMotion's 0. RelMove adds only
        /// X. AbsMove keeps the caller's Position object as its own.
        /// </summary>
        private class RecordingMotion : IMotion
        {
            private Position _position = new Position();
            public List<string> Moves { get; } = new List<string>();
            public int RelMove(Position delta) { Moves.Add($"Rel {delta.X}"); _position.X += delta.X; return 1; }
            public int AbsMove(Position position) { Moves.Add($"Abs {position.Y}"); _position = position; return 1; }
            public int MovePosition(ePositionType positionType) { Moves.Add(positionType.ToString()); return 1; }
            public Position GetPosition() => _position;
        }

        /// <summary>
        /// Registers Grab twice so the test can show that the first registration stays.
        /// </summary>
        private class TestSeqAdapter : SeqAdapter
        {
            public TestSeqAdapter() : base("TestSeq")
            {
                var failed = new SequenceActionResult { IsOk = false, Message = "no" };
                SetActionNode("Grab", new DefaultActionNode(failed).ActionNode);
                SetActionNode("Grab", new DefaultActionNode().ActionNode);
                SetDeicisionNode("Which", new DefaultDecisionNode("Left").DecisionNode);
            }
        }
    }
}
