/*
 * Holds the machine-side services the vision code calls through: equipment mode, triggers, setup,
 * alarms, motion and position managers, pattern tools and sequence adapters. The single instance
 * is built on first access and filled with default implementations that report simulation mode and
 * do no hardware work. Host code puts real services in place by assigning the properties. The
 * default mode, trigger and motion classes are defined below.
 */
using System.Reflection;

namespace VisionCommon
{
    public class EquipAdapter
    {
        public IEquipMode EquipMode { get; set; }

        public IEquipTrigger EquipTrigger { get; set; }
        
        public IVisionSetup VisionSetup { get; set; }

        public IVisionAlarm VisionAlarm { get; set; }

        /// <summary>
        /// Moves per FOV, while AlignMotionManager below moves per subsystem.
        /// </summary>
        public MotionManager<FovInfo> TeachingMotionManager { get; set; }

        public MotionManager<SubSysInfo> AlignMotionManager { get; set; }

        public PositionManager<FovInfo> PositionManager { get; set; }

        public IMachinePattern MachinePatternManager { set; get; }

        public MachineSeqManager MachineSeqManager { set; get; }

        private static EquipAdapter instance;

        public static EquipAdapter Instance
        {
            get
            {
                if (instance == null)
                {
                    // Construction and the version print happen only on the first access; later
                    // reads return the same object, including any properties reassigned since.
                    instance = new EquipAdapter();
                    instance.EquipMode = new DefaultEquipMode();
                    instance.EquipTrigger = new DefaultEquipTrigger();
                    instance.VisionSetup = new DefaultVisionSetup();
                    instance.VisionAlarm = new DefaultVisionAlarm();
                    // The FOV and subsystem managers enumerate VisionRecipeManager when
                    // constructed, so recipes must be loaded before the first Instance access:
                    // with no recipe the lookups give null and Instance throws.
                    instance.TeachingMotionManager = new DefaultFovMotionManager();
                    instance.AlignMotionManager = new DefaultSubSysMotionManager();
                    // PositionManager is keyed by FovInfo, the same key as TeachingMotionManager.
                    instance.PositionManager = new DefaultFovIPositionAdapterManager();
                    instance.MachinePatternManager = new DefaultMachinePatternManager();
                    instance.MachineSeqManager = new DefaultMachineSeqManager();

                    // print version
                    VersionChecker.Print(Assembly.GetExecutingAssembly().GetName());
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// Reports simulation mode with neither dry run nor transfer active, which keeps
    /// IsNotDryrunAndTransferMode consistent with the two separate checks.
    /// </summary>
    public class DefaultEquipMode : IEquipMode
    {
        public bool IsSimulMode()
        {
            return true;
        }

        public bool IsDryrunOrTransferMode()
        {
            return false;
        }

        public bool IsNotDryrunAndTransferMode()
        {
            return true;
        }

        public bool IsDryrunMode()
        {
            return false;
        }

        public bool IsTransferMode()
        {
            return false;
        }
    }

    /// <summary>
    /// Every trigger call returns 0 and does nothing, including the per-camera TriggerOn and
    /// TriggerOff overloads.
    /// </summary>
    public class DefaultEquipTrigger : IEquipTrigger
    {
        public int SetTrigger(object param = null) { return 0; }

        public int SetSwTrigger(object param = null) { return 0; }

        public int SetHwTrigger(object param = null) { return 0; }

        public int TriggerOn() { return 0; }

        public int TriggerOff() { return 0; }

        public void TriggerOn(CamConfig camConfig)
        {
            // do nothing
        }

        public void TriggerOff(CamConfig camConfig)
        {
            // do nothing
        }
    }

    /// <summary>
    /// Moves return 0 without moving, and GetPosition returns a new default Position, so
    /// MotionManager callers see success for any request.
    /// </summary>
    public class DefaultMotion : IMotion
    {
        public int RelMove(Aurora.Api.Devices.Position delta)
        {
            return 0;
        }

        public int AbsMove(Aurora.Api.Devices.Position position)
        {
            return 0;
        }

        public int MovePosition(ePositionType positionType)
        {
            return 0;
        }

        public Aurora.Api.Devices.Position GetPosition()
        {
            return new Aurora.Api.Devices.Position();
        }
    }
}
