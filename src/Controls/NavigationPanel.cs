/*
 * A user control holding Cancel, Next and Finish buttons in a flow panel, where ButtonMode picks
 * which of them are visible. Each button click becomes one NavigationButtonClicked event whose
 * arguments name the button and its single Buttons value, so the host can handle navigation in one
 * handler. Disabling the panel hides the whole flow panel.
 */
using InstallationAssistant.Controls.Base;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace InstallationAssistant.Controls
{
    public partial class NavigationPanel : UserControl
    {
        #region "Enums "
        /// <summary>
        /// Values 0 to 2 name single buttons and 3 and 4 name combinations. SetButtonVisibility
        /// maps each mode to its buttons, while click events only carry Cancel, Next or Finish.
        /// </summary>
        public enum Buttons
        {
            Cancel = 0,
            Next = 1,
            Finish = 2,
            CancelNext = 3,
            CancelNextFinish = 4
        }
        public enum ButtonsAlign
        {
            Left = 0,
            Right = 1
        }
        #endregion

        #region " Constructors "
        /// <summary>
        /// Constructor.
        /// </summary>
        public NavigationPanel()
        {
            // The field initializer sets _ButtonMode to CancelNextFinish without going through the
            // setter, so the constructor calls SetButtonVisibility itself after
            // InitializeComponent has created the buttons.
            InitializeComponent();
            // Enables Right To Left Support.
            Tool.RightToLeftHelper RtLSupport = new Tool.RightToLeftHelper(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);
            RtLSupport.Control_SetRTL(this);
            // Sets the button visibility
            SetButtonVisibility();
        }
        #endregion

        #region " Events "

        /// <summary>
        /// Public fields rather than properties; Sender holds the clicked button, which is also
        /// passed as the event's sender.
        /// </summary>
        public class ButtonClickedEventArgs : EventArgs
        {
            public BaseButton Sender;
            public Buttons ButtonType;
            public ButtonClickedEventArgs(BaseButton button, Buttons type)
            {
                Sender = button;
                ButtonType = type;
            }
        }
        public event NavigationButtonClickedDelegate NavigationButtonClicked;
        public delegate void NavigationButtonClickedDelegate(object sender, ButtonClickedEventArgs e);
        #endregion

        #region " Functions "

        /// <summary>
        /// Example: CancelNext makes Cancel and Next visible and hides Finish, and Finish alone
        /// shows only the Finish button. Invalidate then requests a repaint.
        /// </summary>
        private void SetButtonVisibility()
        {
            baseButtonCancel.Visible = ButtonMode == Buttons.Cancel || ButtonMode == Buttons.CancelNext || ButtonMode == Buttons.CancelNextFinish;
            baseButtonNext.Visible = ButtonMode == Buttons.Next || ButtonMode == Buttons.CancelNext || ButtonMode == Buttons.CancelNextFinish;
            baseButtonFinish.Visible = ButtonMode == Buttons.Finish || ButtonMode == Buttons.CancelNextFinish;
            Invalidate();
        }

        /// <summary>
        /// Buttons are collected in the fixed order Cancel, Next, Finish, whatever FlowDirection
        /// is. Visible reads false when any parent is hidden, so while the panel is disabled and
        /// flowLayoutPanel1 is hidden, the list comes back empty.
        /// </summary>
        private List<ButtonBase> GetVisibleButtons()
        {
            List<ButtonBase> lstVisible = new List<ButtonBase>();

            if (baseButtonCancel.Visible)
            {
                lstVisible.Add(baseButtonCancel);
            }

            if (baseButtonNext.Visible)
            {
                lstVisible.Add(baseButtonNext);
            }

            if (baseButtonFinish.Visible)
            {
                lstVisible.Add(baseButtonFinish);
            }

            return lstVisible;
        }
        #endregion

        #region " Event Handlers "
        private void baseButtonCancel_Click(object sender, EventArgs e)
        {
            ButtonClickedEventArgs args = new ButtonClickedEventArgs(baseButtonCancel, Buttons.Cancel);
            if (NavigationButtonClicked is object)
            {
                // The clicked button is passed as sender, not this panel, and the same button is
                // in args.Sender.
                NavigationButtonClicked(sender, args);
            }
        }

        private void baseButtonNext_Click(object sender, EventArgs e)
        {
            // Even when ButtonMode is CancelNext or CancelNextFinish, this button reports
            // Buttons.Next, so subscribers compare ButtonType with single-button values.
            ButtonClickedEventArgs args = new ButtonClickedEventArgs(baseButtonNext, Buttons.Next);
            if (NavigationButtonClicked is object)
            {
                NavigationButtonClicked(sender, args);
            }
        }

        private void baseButtonFinish_Click(object sender, EventArgs e)
        {
            ButtonClickedEventArgs args = new ButtonClickedEventArgs(baseButtonFinish, Buttons.Finish);
            if (NavigationButtonClicked is object)
            {
                NavigationButtonClicked(sender, args);
            }
        }
        #endregion

        #region " Controls  "

        private void NavigationPanel_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hiding flowLayoutPanel1 removes every button from view while the panel is disabled. Each
        /// button's own Visible setting is left as it was, so re-enabling restores the ButtonMode
        /// layout.
        /// </summary>
        private void NavigationPanel_EnabledChanged(object sender, EventArgs e)
        {
            flowLayoutPanel1.Visible = Enabled;
        }

        #endregion
    }
}
