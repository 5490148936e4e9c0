// Stand-in for the WizardControl assembly (a third-party wizard dialog framework), which is not
// served anywhere. This class is the base of one wizard page (the import wizards' source,
// pictures, destination, summary and progress steps); the Wizard shows one step at a time and
// calls the members below as the user moves between the steps.
using System.Windows.Forms;

namespace WizardControl
{
    /// <summary>
    /// One page of a Wizard. Subclasses override the name, the description and the
    /// activation hooks.
    /// </summary>
    public class step : UserControl
    {
        #region Properties

        /// <summary>
        /// The wizard that shows this step; its Parameters carry the values the steps share.
        /// </summary>
        public Wizard ParentWizard { get; set; }

        /// <summary>
        /// Title shown in bold in the wizard's header while this step is shown.
        /// </summary>
        public virtual string StepName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Line shown under the title in the wizard's header while this step is shown.
        /// </summary>
        public virtual string StepDescription
        {
            get { return string.Empty; }
        }

        #endregion

        #region Wizard hooks

        /// <summary>
        /// Checks the step's input (and stores it in the wizard's Parameters); true when it is
        /// valid. The wizard does not call it itself: steps call it from OnSetInActive.
        /// </summary>
        public virtual bool ValidateStep()
        {
            return true;
        }

        /// <summary>
        /// Called each time the step becomes the current one, after it is shown. The wizard does
        /// not use the return value: the step is shown whatever it returns.
        /// </summary>
        public virtual bool OnSetActive()
        {
            return true;
        }

        /// <summary>
        /// Called before the wizard leaves the step: forward is true for Next/Finish, false for
        /// Back. Returning false keeps the wizard on this step.
        /// </summary>
        public virtual bool OnSetInActive(bool forward)
        {
            return true;
        }

        #endregion
    }
}
