/*
 * Describes a coordinate frame as an X rotation, a Y-flip flag and signs for the T and Z axes, and
 * converts between frames. The static helpers use the enums' integer values as multipliers: flips
 * and directions are combined by multiplying them, and deltas or angles are multiplied by them.
 * Frames also map to and from eCoordSysType, whose integer value is the number of quarter turns
 * plus 4 when Y is flipped. XFlip, YFlip and Clone each build a new frame and leave the source
 * unchanged.
 */
using System;

namespace VisionCommon
{
    public class CoordSystem : ICloneable
    {
        public Angle RotationX { get; set; }

        public eFlipY FlipY { get; set; }

        public eDirection DirectionT { get; set; }

        public eDirection DirectionZ { get; set; }

        #region constructors
        /// <summary>
        /// The default frame has zero rotation, no Y flip, and Plus for both T and Z.
        /// </summary>
        public CoordSystem()
            : this(new Angle(), eFlipY.False, eDirection.Plus)
        {
        }

        public CoordSystem(Angle rotationX, eFlipY flipY, eDirection directionT, eDirection directionZ = eDirection.Plus)
        {
            this.RotationX = rotationX;
            this.FlipY = flipY;
            this.DirectionT = directionT;           
            this.DirectionZ = directionZ;
        }
        #endregion

        #region methods
        /// <summary>
        /// This method and DenormalizeAngleDirection both multiply the angle by flipY. With a flipY
        /// of 1 or -1, applying either one twice returns the original angle.
        /// </summary>
        public static Angle NormalizeAngleDirection(Angle angle, int flipY)
        {
            return Angle.CreateWithRadian(angle.Radian * flipY);
        }

        public static Angle DenormalizeAngleDirection(Angle angle, int flipY)
        {
            return Angle.CreateWithRadian(angle.Radian * flipY);
        }

        /// <summary>
        /// Gives the frame that relates cs2 to cs1. The rotations are subtracted and passed through
        /// Angle.DenormalizeAngle, and each flip and direction is the product of the two integer
        /// values.
        /// </summary>
        public static CoordSystem operator -(CoordSystem cs1, CoordSystem cs2)
        {
            return new CoordSystem(
                       Angle.DenormalizeAngle(cs1.RotationX - cs2.RotationX),                    
                       (eFlipY)((int)cs1.FlipY * (int)cs2.FlipY),
                       (eDirection)((int)cs1.DirectionT * (int)cs2.DirectionT),
                       (eDirection)((int)cs1.DirectionZ * (int)cs2.DirectionZ)                      
                       );
        }

        public static DoublePoint ApplyDirection(DoublePoint point, SetupDirection setupDirection)
        {
            // SetupDirection holds its rotation in degrees, so it is converted to an Angle first.
            return ApplyDirection(point, Angle.CreateWithDegree(setupDirection.RotationX), setupDirection.FlipY);
        }

        public static DoublePoint ApplyDirection(DoublePoint point, CoordSystem csSource, CoordSystem csTarget)
        {
            // The relative frame's rotation is multiplied by the source's flip value before use,
            // so a negative flip value reverses the turn.
            CoordSystem modifiedCs = csTarget - csSource;
            return ApplyDirection(point, modifiedCs.RotationX * (int)csSource.FlipY, modifiedCs.FlipY);
        }

        public static DoublePoint ApplyDirection(DoublePoint point, Angle rotationX, eFlipY flipY)
        {
            // The angle is negated here, so callers pass the frame's rotation and RotateFlip
            // receives its inverse.
            return MathUtil.RotateFlip(point, rotationX * -1, flipY);
        }

        public static double ApplyDirectionT(double deltaT, CoordSystem coordSystem)
        {
            return ApplyDirection(deltaT, coordSystem.DirectionT);
        }

        public static double ApplyDirectionZ(double deltaZ, CoordSystem coordSystem)
        {
            return ApplyDirection(deltaZ, coordSystem.DirectionZ);
        }

        public static double ApplyDirection(double delta, eDirection direction)
        {
            // The delta is multiplied by the direction's integer value; for example, 2.5 with a
            // direction whose value is -1 becomes -2.5.
            return delta * (int)direction;
        }

        #region to eCoordSysType
        public static eCoordSysType ToCoordSysType(CoordSystem coordSystem)
        {
            return ToCoordSysType(coordSystem.RotationX, coordSystem.FlipY);
        }
        
        public static eCoordSysType ToCoordSysType(Angle rotationX, eFlipY flipY)
        {
            // A flip adds 4 and each whole 90° adds 1, and the cast truncates, so 135° counts as
            // 1. Example: 270° with FlipY True gives 4 + 3 = 7.
            int flipOffset = (flipY == eFlipY.False) ? (0) : (4);
            int rotationXOffset = (int)(rotationX.Degree / 90.0);

            return (eCoordSysType)(flipOffset + rotationXOffset);
        }
        #endregion
        #region to CoordSystem
        public static CoordSystem ToCoordSystem(eCoordSysType coordSysType, eDirection directionT, eDirection directionZ = eDirection.Plus)
        {
            return new CoordSystem
            {
                RotationX = GetRotationX(coordSysType),               
                FlipY = GetFlipY(coordSysType),
                DirectionT = directionT,
                DirectionZ = directionZ
            };
        }

        public static Angle GetRotationX(eCoordSysType coordSysType)
        {
            // Reverses ToCoordSysType: the value 6 gives (6 % 4) * 90 = 180°, and GetFlipY reads
            // it as a flipped Y.
            return Angle.CreateWithDegree(((int)coordSysType % 4) * 90);
        }      

        public static eFlipY GetFlipY(eCoordSysType coordSysType)
        {
            return ((int)coordSysType < 4) ? (eFlipY.False) : (eFlipY.True);
        }
        #endregion

        /// <summary>
        /// Returns object, so callers must cast it to CoordSystem. The copy made here is passed to
        /// the static XFlip, which builds another new frame.
        /// </summary>
        public object XFlip()
        {
            return XFlip(new CoordSystem(this.RotationX.Clone() as Angle, this.FlipY, this.DirectionT, this.DirectionZ));
        }

        /// <summary>
        /// Mirroring X is the same as turning 180° and flipping Y; T and Z are unchanged. The
        /// turn is kept below 360°, so 180° gives 0° and ToCoordSysType stays within 0..7.
        /// </summary>
        public static CoordSystem XFlip(CoordSystem coordSystem)
        {
            return new CoordSystem
            {
                RotationX = Angle.CreateWithDegree((coordSystem.RotationX.Degree + 180.0) % 360.0),       
                FlipY = (eFlipY)((int)coordSystem.FlipY * -1),
                DirectionT = coordSystem.DirectionT,
                DirectionZ = coordSystem.DirectionZ                              
            };
        }

        public object YFlip()
        {
            return YFlip(new CoordSystem(this.RotationX.Clone() as Angle, this.FlipY, this.DirectionT, this.DirectionZ));
        }

        /// <summary>
        /// Keeps the rotation and negates only the flip's integer value.
        /// </summary>
        public static CoordSystem YFlip(CoordSystem coordSystem)
        {
            return new CoordSystem
            {
                RotationX = coordSystem.RotationX.Clone() as Angle,            
                FlipY = (eFlipY)((int)coordSystem.FlipY * -1),
                DirectionT = coordSystem.DirectionT,
                DirectionZ = coordSystem.DirectionZ                               
            };
        }
        #endregion

        #region override
        public override bool Equals(object obj)
        {
            CoordSystem other = obj as CoordSystem;
            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance.
            if (other == null || this.GetType() != other.GetType())
                return false;

            return this.RotationX.Equals(other.RotationX)              
                && this.FlipY == other.FlipY
                && this.DirectionT == other.DirectionT
                && this.DirectionZ == other.DirectionZ;
        }

        public override int GetHashCode()
        {            
            // XORs the same four fields that Equals compares, so equal frames hash alike as long
            // as Angle's own Equals and GetHashCode agree.
            return this.RotationX.GetHashCode()            
                ^ this.FlipY.GetHashCode()
                ^ this.DirectionT.GetHashCode()
                ^ this.DirectionZ.GetHashCode();
        }

        public object Clone()
        {
            // Uses a clone of the Angle rather than sharing this frame's instance.
            return new CoordSystem(
                            this.RotationX.Clone() as Angle,                
                            this.FlipY,
                            this.DirectionT,
                            this.DirectionZ);
        }

        public override string ToString()
        {
            return string.Format("RotX : {0}, FlipY : {1}, DirT : {2}, DirZ : {3}",                 
                 this.RotationX, this.FlipY, this.DirectionT, this.DirectionZ);
        }
        #endregion
    }
}
