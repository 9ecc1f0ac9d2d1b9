/*
 * Gives a Grid a pressed look by moving it right and down when the left mouse button goes down,
 * and moving it back on button release, mouse leave or a manipulation delta. The shift is done by
 * moving up to 3 units from the right and bottom margins onto the left and top margins. The two
 * instance fields record how far it actually moved so that Popup can restore the exact margins.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace GaltaDor
{
    public class PushDownEffectGrid : Grid
    {
        const double PushRightMovement = 3;
        const double PushDownMovement = 3;
        double pushRightMovement;
        double pushDownMovement;

        public PushDownEffectGrid()
        {
            MouseLeftButtonDown += new MouseButtonEventHandler(PushDownEffectGrid_MouseLeftButtonDown);
            MouseLeftButtonUp += new MouseButtonEventHandler(PushDownEffectGrid_MouseLeftButtonUp);
            MouseLeave += new MouseEventHandler(PushDownEffectGrid_MouseLeave);

            ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(PushDownEffectGrid_ManipulationDelta);
        }

        void PushDown()
        {
            // The shift is capped by the margin available, so a margin never goes negative: a
            // Right margin of 1 gives a move of 1, and a Right margin of 10 gives a move of 3.
            pushRightMovement = this.Margin.Right > PushRightMovement
                ? PushRightMovement : this.Margin.Right;
            pushDownMovement = this.Margin.Bottom > PushDownMovement
                ? PushDownMovement : this.Margin.Bottom;
            Margin = new Thickness(
                this.Margin.Left + pushRightMovement,
                this.Margin.Top + pushDownMovement,
                this.Margin.Right - pushRightMovement,
                this.Margin.Bottom - pushDownMovement); ;
        }

        void Popup()
        {
            // Both amounts are zeroed after restoring, so a second release or leave event after
            // one press changes nothing.
            if (pushDownMovement != 0 || pushRightMovement != 0)
            {
                Margin = new Thickness(
                    this.Margin.Left - pushRightMovement,
                    this.Margin.Top - pushDownMovement,
                    this.Margin.Right + pushRightMovement,
                    this.Margin.Bottom + pushDownMovement); ;
                pushRightMovement = 0;
                pushDownMovement = 0;
            }
        }

        void PushDownEffectGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PushDown();
        }

        void PushDownEffectGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Popup();
        }

        void PushDownEffectGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup();
        }

        void PushDownEffectGrid_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            Popup();
        }
    }
}
