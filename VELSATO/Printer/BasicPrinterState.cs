using System;
using System.Timers;
using VELSATO.Printer;
using System.Collections.Generic;

namespace VELSATO.Printer
{

    class InfomationEventArg : EventArgs
    {
        private string _msg;
        private PrinterFunc _prnfnc;
        public InfomationEventArg(string Message, PrinterFunc PFunc)
        {
            _msg = Message;
            _prnfnc = PFunc;
        }
        public string Msg
        {
            get { return _msg; }
        }
        public PrinterFunc Prnfnc
        { get { return _prnfnc; } }
    }
    /// <summary>
    /// Base for printer state machines: incoming messages are queued by event handlers and handled
    /// one per 100 ms timer tick.
    /// </summary>
    class BasicPrinterState
    {
        public event InformationEventHndler InfoEvent;
        public event ErrorMessageEventHandler MessageErrorEvent;
        #region Variables
        /// <summary>
        /// Must be set by a derived class before messages arrive; 0 makes HandlePrinterMessage
        /// throw.
        /// </summary>
        protected PrinterMessageEventArgs.PrinterMessageType MessageFilter = 0;
        protected Boolean _bRun;
        protected int _AutoState;
        protected byte _State;
        /// <summary>
        /// Filled from event threads and emptied on the timer thread without a lock.
        /// </summary>
        protected List<PrinterMessageEventArgs> _AnswerBuffers;
        protected System.Timers.Timer _TimerWork;
        protected Boolean _InWorkTimer;
        /// <summary>
        /// 0 means running; 1 asks the timer to stop; the timer raises it to 2 to confirm it has
        /// stopped.
        /// </summary>
        protected int _bfSignalTimerToStopp;
        protected bool _UseDispatcher = true;
        protected bool _HandleStateAfterError = true;
        #endregion Variables
        #region Properties
        public Boolean Run
        {
            get { return _bRun; }
        }
        public PrinterDispatcher PrinterDisp
        {
            get
            { return _printerDispatcher; }
            set
            { _printerDispatcher = value; }
        }
        public BasicPrinter Printer
        {
            get
            { return _Printer; }
            set
            { _Printer = value; }
        }
        public bool UseDispatcher
        {
            get { return _UseDispatcher; }
            set { _UseDispatcher = value; }
        }
        public bool HandleStateAfterError
        {
            get { return _HandleStateAfterError; }
            set { _HandleStateAfterError = value; }
        }

        protected PrinterDispatcher _printerDispatcher;
        protected BasicPrinter _Printer;
        #endregion Properties
        #region BasicPrinterState Constructor and Destructor
        /// <summary>
        /// BasicPrinterState constructor
        /// 
        /// Sets State to "idle"
        /// sets up and starts a Timer for cyclic handling of received messages
        /// </summary>
        public BasicPrinterState()
        {
            _bRun = false;
            _State = 0;
            _AutoState = 0;
            _bfSignalTimerToStopp = 0;
            _AnswerBuffers = new List<PrinterMessageEventArgs>();
            _InWorkTimer = false;
            //
            //---Create a new timer with 100 millisecond interval.
            StartWorkTimer();
        }
        /// <summary>
        /// Runs on the finalizer thread and can block for up to about 10 s in StopTimerSave.
        /// </summary>
        ~BasicPrinterState()
        {
            if (_bfSignalTimerToStopp == 0)
            {
                StopTimerSave();
            }
            _AnswerBuffers.Clear();
            _AnswerBuffers = null;
            _printerDispatcher = null;
            _Printer = null;
        }
        #endregion BasicPrinterState Constructor and Destructor
        #region Worker Timer starten/stoppen
        protected virtual void StartWorkTimer()
        {
            if (_TimerWork == null)
            {
                //---Create a new timer with 100 millisecond interval.
                _TimerWork = new System.Timers.Timer();
                _TimerWork.Elapsed += new System.Timers.ElapsedEventHandler(_TimerWork_Elapsed);
            }
            // Disabling before setting the interval restarts the count, so the next tick comes a
            // full 100 ms later.
            _TimerWork.Enabled = false;
            _TimerWork.Interval = 100;
            // Have the timer fire repeated events (true is the default).
            _TimerWork.AutoReset = true;
            // Start the timer.
            _TimerWork.Enabled = true;
        }
        protected virtual void StopWorkTimer()
        {
            if (_TimerWork != null)
                _TimerWork.Enabled = false;
        }
        #endregion Worker Timer starten/stoppen
        #region Timer,-handle empfangene BinaryWriter Daten
        private void _TimerWork_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while a tick runs, so ticks never overlap and a slow handler
            // delays the next one.
            StopWorkTimer();
            _InWorkTimer = true;
            // A handler that throws does not stop the ticks.
            try
            {
                TimerHandleRecvData();
            }
            finally
            {
                if (_bfSignalTimerToStopp == 0)
                {
                    StartWorkTimer();
                }
                else
                {
                    // Confirms the stop request, letting StopTimerSave's wait end.
                    _bfSignalTimerToStopp++;
                }
                _InWorkTimer = false;
            }
        }
        //
        //----Processed during every Timer tick
        //----this function handles data received asynchronous
        //    such as SPAudButton or data responses to ASKs/ACKs.
        protected virtual void TimerHandleRecvData()
        {
            // Only one queued message is handled per tick, so at most ten messages per second.
            // The list is locked against the event thread that adds to it.
            PrinterMessageEventArgs pmea = null;
            lock (_AnswerBuffers)
            {
                if (_AnswerBuffers.Count > 0)
                {
                    pmea = _AnswerBuffers[0];
                    _AnswerBuffers.RemoveAt(0);
                }
            }
            if (pmea != null)
            {
                HandlePrinterMessage(this, pmea);
            }
        }
        //----End of Execute Timer 
        #endregion Timer,-handle empfangene BinaryWriter Daten

        /// <summary>
        /// raises the ErrorMessage event
        /// </summary>
        /// <remarks>This function provides a way to raise the ErrorMessage event from the classinstance itself.
        /// This is necessary because only the classinstance can raise the event. This allows it to be raised from child classes</remarks>
        /// <param name="msg"></param>
        protected void DoErrorMessage(string msg)
        {
            if (MessageErrorEvent != null)
            {
                MessageErrorEvent(this, msg);
            }
        }
        /// <summary>
        /// raises the Information event
        /// </summary>
        /// <remarks>This function provides a way to raise the Information event. This is necessary 
        /// because only the classinstance can raise the event. This allows it to be raised from child classes
        /// </remarks>
        /// <param name="msg">The message.</param>
        /// <param name="prnfnc">The printer function.</param>
        protected void DoInfo(string msg, PrinterFunc prnfnc)
        {

            if (InfoEvent != null)
            {
                InfoEvent(this, new InfomationEventArg(msg, prnfnc));
            }
        }
        //----Hilfsroutine, falls Ausagengspuffer von InputStreamBuffer
        //    späterer Analyse überschrieben werden könnte
        void ReRouteHandler(object sender, PrinterMessageEventArgs e)
        {
            // Copies the data because the sender's buffer may be reused before the timer handles
            // the message.
            Byte[] ReRoutBuffer = new Byte[e.DataCount];
            if (e.Data != null) Buffer.BlockCopy(e.Data, 0, ReRoutBuffer, 0, e.DataCount);
            PrinterMessageEventArgs pmea = new PrinterMessageEventArgs(e.MessageType, e.Message, ReRoutBuffer, e.DataCount, e.ErrorNumber);
            lock (_AnswerBuffers)
            {
                _AnswerBuffers.Add(pmea);
            }
        }

        //---eingegangenen Meldungen einer Dispatcherfunktion bearbeiten
        //    Verteilung entsprechend einstellbarem MessageType
        void HandlePrinterMessage(Object sender, PrinterMessageEventArgs e)
        {
            if (MessageFilter == 0)
            {
                throw new InvalidOperationException("No MessageFilter for StateHandler defined!");
            }
            #region fehlerbehaftete Antwort
            // Errors reach ErrorHandler first; StateHandler also sees them only if
            // HandleStateAfterError is set.
            if (e.ErrorNumber != 0)
            {
                ErrorHandler(sender, e);
            }
            #endregion fehlerbehaftete Antwort
            #region Antwort okey
            if (e.ErrorNumber == 0 || (e.ErrorNumber != 0 && _HandleStateAfterError == true))
            {
                if (MessageFilter == e.MessageType)
                {
                    StateHandler(sender, e);
                }
            }
            #endregion Antwort okey
        }
        /// <summary>
        /// Verarbeitung starten
        /// 
        /// Disables alle events
        /// sets State to BeginResponse
        /// Disables WaitForAnswer, because tickhandler doesn't work in HandleEvent routine
        /// </summary>
        public void StartPrintJob()
        {
            _bRun = true;
            // The handler goes on the dispatcher or the printer, depending on UseDispatcher; this
            // must not change before StopPrintJob, or the removal targets the other source.
            if (_UseDispatcher)
                _printerDispatcher.MsgEvent += new PrinterMessageEventHandler(ReRouteHandler);
            else
                _Printer.MessageEvent += new PrinterMessageEventHandler(ReRouteHandler);

            if (_UseDispatcher)
                _printerDispatcher.Printer.WaitForAnswer = false;
            else
                _Printer.WaitForAnswer = false;

            // Discards stale input so the state machine starts from the first new answer.
            if (_UseDispatcher)
                _printerDispatcher.Printer.FlushReceiveBuffer();
            else
                _Printer.FlushReceiveBuffer();

            // A job after a stopped one starts the ticks again.
            _bfSignalTimerToStopp = 0;
            StartWorkTimer();
            StartCommand();
        }
        /// <summary>
        /// Stopt die Printerroutine
        /// </summary>
        public void StopPrintJob()
        {
            _bRun = false;
            if (_UseDispatcher)
                _printerDispatcher.MsgEvent -= new PrinterMessageEventHandler(ReRouteHandler);
            else
                _Printer.MessageEvent -= new PrinterMessageEventHandler(ReRouteHandler);
            StopCommand();
        }

        /// <summary>
        /// handle occured errors
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ErrorHandler(Object sender, PrinterMessageEventArgs e) { }

        /// <summary>
        /// StateHandler routine
        /// 
        /// This function handles every incoming Message/Answer from the serial interface based on
        /// the MessageFilter. Different states call these functions to not run in confusion
        ///
        /// States calling this function:
        /// Bootstrapper: <see cref="!:Bootstrapper_StateHandler"/> "Bootstrapper_StateHandler"
        /// 
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">EventArgs</param>
        protected virtual void StateHandler(Object sender, PrinterMessageEventArgs e) { }
        /// <summary>
        /// StartCommand routine
        /// 
        /// This function starts the special (PrintJob) command 
        /// </summary>
        protected virtual void StartCommand() { }
        /// <summary>
        /// StopCommand routine
        /// 
        /// This function stops the special (PrintJob) command and prepares the end of terminating the
        /// internal state machine
        /// </summary>
        protected virtual void StopCommand() { StopTimerSave(); }
        /// <summary>
        /// Signals the timer to stop and waits up to about 10 s (101 waits of 100 ms) for
        /// confirmation; it returns silently on timeout.
        /// </summary>
        void StopTimerSave()
        {
            _bfSignalTimerToStopp = 1;
            Int32 Count = 0;
            do
            {
                System.Threading.Thread.Sleep(100);
                if (Count++ > 100) return;
            } while (_InWorkTimer || _bfSignalTimerToStopp <= 1);

        }
    }
}
