/*
 * Shows exceptions in a modal frmErrorHandler dialog. The two instance methods have the signatures
 * of AppDomain's UnhandledException event and the Windows Forms ThreadException event, and they
 * pass a fixed bug message and no logger. The static overloads let callers give their own text and
 * icon, and optionally a logger, and they show nothing for a ThreadAbortException.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using log4net; 

namespace welteMex
{
	public class ErrorHandler 
	{
		public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
			// ExceptionObject is typed as object, so it is cast before it is passed on.
			Exception ex = (Exception)e.ExceptionObject; 

            using frmErrorHandler frm = new frmErrorHandler();
            frm.ShowError(ex, "Es ist ein unbehandelter Fehler aufgetreten. Das ist ein Bug in der Anwendung.", MessageBoxIcon.None, null);
			// ShowDialog blocks until the dialog closes. A form shown this way is not disposed
			// when it closes, so the using declaration disposes it when the method returns.
			frm.ShowDialog(); 
        }

		public void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using frmErrorHandler frm = new frmErrorHandler();
            frm.ShowError(e.Exception, "Es ist ein unbehandelter Fehler aufgetreten. Das ist ein Bug in der Anwendung.", MessageBoxIcon.None, null);
            frm.ShowDialog(); 
        }

        public static void ShowErrorMessage(Exception ex, string sInfoText, System.Windows.Forms.MessageBoxIcon Icon)        
        {
            // Compares the type's full name, so this skips only that exact type and returns
            // without showing anything.
            if (ex.GetType().FullName == "System.Threading.ThreadAbortException")
                return; 

            using frmErrorHandler frm = new frmErrorHandler();
            frm.ShowError(ex, sInfoText, Icon, null );
            frm.ShowDialog();            
        }

        public static void ShowErrorMessage(Exception ex, string sInfoText, System.Windows.Forms.MessageBoxIcon Icon, ILog ilog)
        {
            if (ex.GetType().FullName == "System.Threading.ThreadAbortException")
                return; 

            using frmErrorHandler frm = new frmErrorHandler();
            frm.ShowError(ex, sInfoText, Icon, ilog);
            frm.ShowDialog();
        }

    }
}
