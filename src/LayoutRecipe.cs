/*
 * Describes the motion layout: the direction systems for the main and align motors, whether an
 * align motor is used, and, for each axis, whether the measured and aligned objects move or stay
 * fixed. Clone creates an empty recipe and fills it through CopyTo, the only place that lists the
 * copied fields.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class LayoutRecipe : ICloneCopy<LayoutRecipe>, ICloneable
    {
        /// <summary>
        /// Motor 이동방향 지정
        /// </summary>
        public CoordSystem MotorDirection { get; set; } = new CoordSystem();

        public CoordSystem AlignMotorDirection { get; set; } = new CoordSystem();

        #region [네임스페이스 종속적 사용자 전용]

        public bool IsAlignMotor { get; set; }

        /// <summary>
        /// 측정 Object를 이동시킬지 결정. Move/Fixed.
        /// </summary>
        public eMoveObject MoveObjectTypeX { get; set; }

        /// <summary>
        /// 측정 Object를 이동시킬지 결정. Move/Fixed.
        /// </summary>
        public eMoveObject MoveObjectTypeY { get; set; }

        /// <summary>
        /// 정렬 Object를 이동시킬지 결정. Move/Fixed.
        /// </summary>
        public eMoveObject AlignMoveObjectTypeX { get; set; }

        /// <summary>
        /// 정렬 Object를 이동시킬지 결정. Move/Fixed.
        /// </summary>
        public eMoveObject AlignMoveObjectTypeY { get; set; }
        #endregion [네임스페이스 종속적 사용자 전용]

        public LayoutRecipe Clone()
        {
            return (this as ICloneable).Clone() as LayoutRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            LayoutRecipe target = new LayoutRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion [/ICloneable]

        public void CopyTo(LayoutRecipe target)
        {
            // Each direction system is replaced by the result of its own Clone rather than this
            // recipe's reference. A null source property throws here.
            target.MotorDirection = MotorDirection.Clone() as CoordSystem;
            target.AlignMotorDirection = AlignMotorDirection.Clone() as CoordSystem;

            // The flag and the four axis settings are value types and copy directly.
            target.IsAlignMotor = IsAlignMotor;
            target.MoveObjectTypeX = MoveObjectTypeX;
            target.MoveObjectTypeY = MoveObjectTypeY;
            target.AlignMoveObjectTypeX = AlignMoveObjectTypeX;
            target.AlignMoveObjectTypeY = AlignMoveObjectTypeY;
        }
    }
}
