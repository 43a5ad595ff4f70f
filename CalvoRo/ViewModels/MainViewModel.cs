/*
 * Holds the user controls of the main screen, exposed as settable properties over private fields.
 * The constructor always creates the reader control and creates the sync control only when the
 * settings enable local sync. The alarm control stays null unless assigned through its property.
 */
using CalvoRo.Models;
using CalvoRo.UserControls;

namespace CalvoRo.ViewModels
{
    public class MainViewModel
    {
        #region Privates
        private SyncUserControl _syncUserControl;
        private ReaderUserControl _readerUserControl;
        private AlarmUserControl _alarmUserControl;
        #endregion

        #region Public variables

        /// <summary>
        /// Gets or sets sync user control
        /// </summary>
        public SyncUserControl SyncUserControl
        {
            get { return _syncUserControl; }
            set { _syncUserControl = value; }
        }

        /// <summary>
        /// Gets or sets reader user control
        /// </summary>
        public ReaderUserControl ReaderUserControl
        {
            get { return _readerUserControl; }
            set { _readerUserControl = value; }
        }


        /// <summary>
        /// Gets or sets alarm user control
        /// </summary>
        public AlarmUserControl AlarmUserControl
        {
            get { return _alarmUserControl; }
            set { _alarmUserControl = value; }
        }



        #endregion
        #region Constructors

        /// <summary>
        /// The public constructor.
        /// </summary>
        public MainViewModel(UserSettings settings)
        {
            ReaderUserControl = new ReaderUserControl();
            
            if (settings.EnableLocalSync)
            {
                SyncUserControl = new SyncUserControl();
            }
        }
        #endregion

        #region Private methods

        private void RegisterViews()
        {
        }

        #endregion
    }
}
