/*
 * Classifies the primary screen by comparing its pixel width and height: equal sides give Square,
 * and unequal sides give Portrait.
 */
using System.Windows.Forms;

namespace YaRPNCalc
{
    public class Orientation
    {
        public enum OrientationValue
        {
            Portrait,
            Landscape,
            Square
        }

        public static OrientationValue getOrientation()
        {
            if (Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.Bounds.Height)
                return OrientationValue.Square;
            else if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                return OrientationValue.Portrait;
            else
                return OrientationValue.Portrait;
        }
    }
}
