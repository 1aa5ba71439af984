/*
 * Maps a chosen legend position onto three legend settings: placement, orientation and horizontal
 * alignment. Setting LegendPosition runs ChangeLegendPosition, which writes all three settings
 * through their property setters, so each raises its own change notification. It then invokes the
 * OnChangeLegendPosition callback, and only after that is the change for LegendPosition itself
 * raised. The three settings can also be set on their own, through the second constructor or
 * directly, so they need not match LegendPosition. A flag records whether a position has ever been
 * applied, so the first assignment always runs the mapping.
 */
using Abt.Controls.SciChart.ChartModifiers;
using Melvitia.GUICompoment.MVVMCommon;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace Melvitia.Turtle.ControlLibrary
{
    /// <summary>
    /// ChangeLegendPosition turns each value into a placement, orientation and alignment; the
    /// outside values map to LegendPlacement Left, Bottom or Right instead of Inside.
    /// </summary>
    public enum LegendPositionEnum
    {
        insideLeft,
        insideCenter,
        insideRight,
        outsideLeft,
        outsideCenter,
        outsideRight
    }


    public class LegendPositionViewModel : ModelBase
    {
        /// <summary>
        /// Holds a display label for each of the six positions; the getter returns the one shared
        /// instance, not a copy.
        /// </summary>
        public Dictionary<LegendPositionEnum, string> LegendPositionList => legendPositionList;
        readonly Dictionary<LegendPositionEnum, string> legendPositionList = new Dictionary<LegendPositionEnum, string>
        {
            { LegendPositionEnum.insideLeft, "Inside - left" },
            { LegendPositionEnum.insideCenter, "Inside - center" },
            { LegendPositionEnum.insideRight, "Inside - right" },
            { LegendPositionEnum.outsideLeft, "Outside - left" },
            { LegendPositionEnum.outsideCenter, "Outside - center" },
            { LegendPositionEnum.outsideRight, "Outside - Right" },
        };


        LegendPositionEnum legendPosition;
        /// <summary>
        /// Stays false until ChangeLegendPosition first runs. Without it, assigning insideLeft to
        /// an instance built by the second constructor would be skipped, because legendPosition
        /// already holds the enum default insideLeft, and the three settings would keep their
        /// constructor values.
        /// </summary>
        bool legendPositionApplied;
        public LegendPositionEnum LegendPosition
        {
            get
            {
                return legendPosition;
            }
            set
            {
                // Skips only when the value is unchanged and a mapping has already been applied;
                // in every other case the mapping runs, even for a repeated value.
                if (legendPosition == value && legendPositionApplied)
                {
                    return;
                }
                           
                legendPosition = value;
                // The mapping and callback run before the LegendPosition notification, so handlers
                // of that notification already see the new placement, orientation and alignment.
                ChangeLegendPosition();
                OnPropertyChanged(nameof(LegendPosition));
            }
        }


        LegendPlacement placement;
        public LegendPlacement Placement
        {
            get
            {
                return placement;
            }
            set
            {
                // A change notification is raised only for a real change; Orientation and
                // HorizontalAlignment below follow the same rule.
                if (placement == value)
                {
                    return;
                }

                placement = value;
                OnPropertyChanged(nameof(Placement));
            }
        }


        Orientation orientation;
        public Orientation Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                if (orientation == value)
                {
                    return;
                }

                orientation = value;
                OnPropertyChanged(nameof(Orientation));
            }
        }


        HorizontalAlignment horizontalAlignment;
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return horizontalAlignment;
            }
            set
            {
                if (horizontalAlignment == value)
                {
                    return;
                }

                horizontalAlignment = value;
                OnPropertyChanged(nameof(HorizontalAlignment));
            }
        }

        
        /// <summary>
        /// If set, it is invoked with no arguments at the end of every ChangeLegendPosition run.
        /// </summary>
        public ChangeLegendPositionDelegate OnChangeLegendPosition { get; set; }
        

        public LegendPositionViewModel()
        {
            // The callback is still null when ChangeLegendPosition runs below, so construction
            // never invokes it.
            OnChangeLegendPosition = null;
            legendPosition = LegendPositionEnum.insideLeft;
            // Applies insideLeft, which gives Inside placement, Vertical orientation and Left
            // alignment, and sets the applied flag.
            ChangeLegendPosition();
        }


        /// <summary>
        /// Sets the three settings directly. legendPosition keeps its default insideLeft and the
        /// applied flag stays false, so no mapping has run yet.
        /// </summary>
        public LegendPositionViewModel(LegendPlacement aPlacement, Orientation aOrientation, HorizontalAlignment aHorizontalAlignment)
        {
            Placement = aPlacement;
            Orientation = aOrientation;
            HorizontalAlignment = aHorizontalAlignment;
        }


        void ChangeLegendPosition()
        {
            // This is set first so that, from here on, the setter's early return can take effect
            // for repeated values.
            legendPositionApplied = true;
            switch (LegendPosition)
            {
                case LegendPositionEnum.insideLeft:
                    {
                        Placement = LegendPlacement.Inside;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    }
                case LegendPositionEnum.insideCenter:
                    {
                        Placement = LegendPlacement.Inside;
                        Orientation = Orientation.Horizontal;
                        HorizontalAlignment = HorizontalAlignment.Center;
                        break;
                    }
                case LegendPositionEnum.insideRight:
                    {
                        Placement = LegendPlacement.Inside;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    }
                case LegendPositionEnum.outsideLeft:
                    {
                        Placement = LegendPlacement.Left;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    }
                // This is the only outside case with Horizontal orientation: outsideCenter gives
                // Bottom placement, Horizontal orientation and Center alignment.
                case LegendPositionEnum.outsideCenter:
                    {
                        Placement = LegendPlacement.Bottom;
                        Orientation = Orientation.Horizontal;
                        HorizontalAlignment = HorizontalAlignment.Center;
                        break;
                    }
                case LegendPositionEnum.outsideRight:
                    {
                        Placement = LegendPlacement.Right;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    }
            }
            if (OnChangeLegendPosition != null)
            {
                OnChangeLegendPosition();
            }
        }
    }
}
