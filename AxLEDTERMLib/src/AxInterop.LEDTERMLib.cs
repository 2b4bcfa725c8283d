/*
 * Hosts an ActiveX control, identified by a fixed class id, in a Windows Forms control so a form
 * can call its port and display methods and subscribe to its TimeOut event. The host calls
 * AttachInterfaces to store the control's interface in ocx, and calls CreateSink and DetachSink to
 * connect and disconnect an event sink on the control's event interface. Each public method throws
 * InvalidActiveXStateException while ocx is null. Otherwise it forwards its arguments and returns
 * the control's result unchanged. TimeOut subscribers share one combined delegate, which
 * RaiseOnTimeOut invokes with an event object carrying an integer. Warning 1591 (missing XML
 * comments on public members) is off until the end.
 */
#pragma warning disable 1591

namespace AxLEDTERMLib {
    
    
    [System.ComponentModel.DefaultEvent("TimeOut")]
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{fc9397b3-2e20-4557-b23b-bad10469cedc}")]
    public class AxLEDTerm : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Stays null until AttachInterfaces succeeds, and since that method swallows failures, a
        /// failed cast leaves it null so every call throws.
        /// </summary>
        private LEDTERMLib._DLEDTerm ocx;
        
        private AxLEDTermEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Set by CreateSink and used only by DetachSink to end the event connection.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Null while nobody is subscribed.
        /// </summary>
        private _DLEDTermEvents_TimeOutEventHandler timeOutHandler;

        public AxLEDTerm() : 
                base("fc9397b3-2e20-4557-b23b-bad10469cedc") {
            // Routes the host's about-box request to the control's own AboutBox.
            this.SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(this.AboutBox));
        }

        public event _DLEDTermEvents_TimeOutEventHandler TimeOut {
            // Synchronized instance accessors lock on this object, so concurrent add and remove
            // calls cannot overwrite each other's result.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null field returns the new handler itself, so the first
                // subscription needs no special case.
                timeOutHandler = (_DLEDTermEvents_TimeOutEventHandler)System.Delegate.Combine(timeOutHandler, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                timeOutHandler = (_DLEDTermEvents_TimeOutEventHandler)System.Delegate.Remove(timeOutHandler, value);
            }
        }

        /// <summary>
        /// The integer comes straight from the control and is not checked here.
        /// </summary>
        public virtual int InitPort(int nPort, int nBaud) {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InitPort", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.InitPort(nPort, nBaud);
            }
        }
        
        public virtual int SetDispData(string lpszHead, string lpszTemp, string lpszHumidity) {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDispData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.SetDispData(lpszHead, lpszTemp, lpszHumidity);
            }
        }
        
        public virtual int FinalRelease() {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FinalRelease", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.FinalRelease();
            }
        }
        
        public virtual int SetAlarmDispData(string lpszHead, string lpszTemp, string lpszHumidity, int lAlarm) {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAlarmDispData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.SetAlarmDispData(lpszHead, lpszTemp, lpszHumidity, lAlarm);
            }
        }
        
        /// <summary>
        /// Differs from SetDispData by a leading integer passed through as the first argument.
        /// </summary>
        public virtual int SetDispDataEx(int lpszAddress, string lpszHead, string lpszT, string lpszH) {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDispDataEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.SetDispDataEx(lpszAddress, lpszHead, lpszT, lpszH);
            }
        }
        
        /// <summary>
        /// Same as SetAlarmDispData with a leading integer passed through first.
        /// </summary>
        public virtual int SetAlarmDispDataEx(int lpszAddress, string lpszHead, string lpszT, string lpszH, int lAlarm) {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAlarmDispDataEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                return ocx.SetAlarmDispDataEx(lpszAddress, lpszHead, lpszT, lpszH, lAlarm);
            }
        }
        
        public virtual void AboutBox() {
            if ((ocx== null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            else {
                ocx.AboutBox();
            }
        }
        
        /// <summary>
        /// Any failure here is swallowed, leaving the control usable but with TimeOut never raised
        /// and no error reported.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxLEDTermEventMulticaster(this);
                // The connection listens on the _DLEDTermEvents interface, with the multicaster
                // built from this host as the receiving object.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(LEDTERMLib._DLEDTermEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Errors, including a cookie left unset when CreateSink failed, are swallowed.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        protected override void AttachInterfaces() {
            try {
                // Throws InvalidCastException if the control lacks _DLEDTerm, which the catch
                // turns into a null ocx.
                this.ocx = ((LEDTERMLib._DLEDTerm)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }

        /// <summary>
        /// Internal, so other types in this assembly can raise TimeOut without exposing it to users
        /// of the control.
        /// </summary>
        internal void RaiseOnTimeOut(object sender, _DLEDTermEvents_TimeOutEvent e) {
            // The null test skips the call when there are no subscribers; sender and e reach
            // handlers unchanged.
            if (timeOutHandler != null) timeOutHandler(sender, e);
        }
    }
}

namespace AxLEDTERMLib {
    
    
    /// <summary>_DLEDTermEvents_TimeOutEvent</summary>
    public class _DLEDTermEvents_TimeOutEvent {
        
        /// <summary>
        /// The integer value delivered with the TimeOut event.
        /// </summary>
        public int lEvent;
        
        public _DLEDTermEvents_TimeOutEvent(int lEvent) {
            this.lEvent = lEvent;
        }
    }

    /// <summary>Represents the method that will handle the <see cref="AxLEDTerm.TimeOut" /> event of an <see cref="AxLEDTerm" />.</summary>
    public delegate void _DLEDTermEvents_TimeOutEventHandler(object sender, _DLEDTermEvents_TimeOutEvent e);
}

#pragma warning restore 1591
