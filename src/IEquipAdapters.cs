/*
 * Contracts through which the library reaches the host's equipment: run modes, camera triggers,
 * alarms, axis motion, taught positions and machine patterns. Implementers are supplied by the
 * host; the library only calls them.
 */
using Aurora.Api.Devices;
using System.Collections.Generic;

namespace VisionCommon
{
    public interface IEquipMode
    {
        bool IsSimulMode();
        bool IsDryrunOrTransferMode();
        bool IsNotDryrunAndTransferMode();
        bool IsDryrunMode();
        bool IsTransferMode();
    }

    public interface IEquipTrigger
    {
        /// <summary>
        /// Each trigger call takes an optional parameter that defaults to null, so callers may pass
        /// nothing.
        /// </summary>
        int SetTrigger(object param = null);
        int SetSwTrigger(object param = null);
        int SetHwTrigger(object param = null);
        int TriggerOn();
        int TriggerOff();
        /// <summary>
        /// These CamConfig overloads return nothing, unlike the parameterless TriggerOn and
        /// TriggerOff, which return an int.
        /// </summary>
        void TriggerOn(CamConfig camConfig);
        void TriggerOff(CamConfig camConfig);
    }

    public interface IVisionSetup
    {
        void SaveBestPos(double pos);
    }

    public interface IVisionAlarm
    {
        int RegisterAlarm();
        int SetAlarm(eVisionAlarmCode visionAlarmCode);
        int SetAlarm(int equipAlarmCode);
    }

    public interface IMotion
    {
        int RelMove(Position delta);
        int AbsMove(Position position);
        int MovePosition(ePositionType positionType);
        /// <summary>
        /// Gives the position of the moving axis, whereas IPositionAdapter looks a position up by
        /// its type.
        /// </summary>
        Position GetPosition();
    }

    public interface IPositionAdapter
    {
        Position GetPosition(ePositionType positionType);
    }

    /// <summary>
    /// The implementers' GetWindow is left out: nothing in the library calls it, and it returns a
    /// WPF Window.
    /// </summary>
    public interface IMachinePattern
    {
        List<ePatternType> GetMachinePatternTypes();
        /// <summary>
        /// Returns the finder that IPatternFinder describes for the given pattern.
        /// </summary>
        IPatternFinder GetPattern(PatternInfo patternInfo);
    }
}
