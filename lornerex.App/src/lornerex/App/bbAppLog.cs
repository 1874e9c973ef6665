/*
 * Routes log messages from many log objects through one static monitor to the listeners registered
 * with it. A log object (bbAppLogBase_ths or its progress subclass) wraps each call in a
 * bbAppLogMessage stamped with UTC time and a source built from the log. It passes that message to
 * bbAppLogMonitor_ths.Write, which stores it in a shared history buffer and hands it, under one
 * global lock and on the writer's thread, to each listener still alive. Listeners register
 * themselves from their constructor and are held only weakly, so a listener nobody references any
 * more stops receiving messages and its slot is reused. Each listener applies its own
 * bbAppLogFilter_ths before passing the message to an event, a bounded list (bbAppLogReader) or
 * the UI scheduler (bbAppLogUIListener).
 */
using lornerex.App.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace lornerex.App 
{
    // Message class
    public class bbAppLogMessage
    {
        /// <summary>
        /// Each capitalised name and bbdbc_SendRequest has the same value as a lowercase name, so
        /// checks such as MessageType == enType.progress and the filter's per-type flags treat both
        /// spellings as one type.
        /// </summary>
        public enum enType
        {
            error,
            warning,
            message,
            debug,

            progress,
            counter,

            begin,
            end,

            action,

            // Capitalised names used by the UI parts, same values.
            Error = error,
            Warning = warning,
            Message = message,
            Debug = debug,
            Progress = progress,
            Counter = counter,
            Begin = begin,
            End = end,
            Action = action,

            // A request the services send to their views (written as an action).
            bbdbc_SendRequest = action
        }

        /// <summary>
        /// Stamped with DateTime.UtcNow in the constructor; ToString and ToShortString convert it
        /// to local time only when asked.
        /// </summary>
        public DateTime Time { get; }
        public enType MessageType { get; }
        public bbAppLogMessageSource Source { get; }
        public long Value { get; }
        public string Message { get; }
        public string Description { get; }
        /// <summary>
        /// Held weakly so that a message kept in the history buffer or a reader does not keep the
        /// attached object alive. It is null when no data was given, and its Target can become null
        /// later once the object is collected.
        /// </summary>
        public WeakReference DataReference { get; }
        public ConsoleColor Color { get; }

        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Builds one line: the timestamp, the source text padded with dots to 50 characters, and
        /// the type padded to 10, then the message if it is not null. Progress messages add Value
        /// with a percent sign and counter messages add the bare Value; other types leave Value
        /// out.
        /// </summary>
        public string ToString(bool localTime)
        {
            StringBuilder sb = new StringBuilder();
            if (localTime) sb.Append(Time.ToLocalTime().ToString("yy/MM/dd HH:mm:ss.fff"));
            else sb.Append(Time.ToString("yy/MM/dd HH:mm:ss.fff"));
            sb.Append(' ');

            // PadRight only pads, so a source text longer than 50 characters is kept whole and
            // pushes the rest of the line to the right.
            sb.Append(Source.ToString().PadRight(50, '.'));

            sb.Append(" - ");
            sb.Append(MessageType.ToString().PadRight(10, '.'));

            if (Message != null)
            {
                sb.Append(" - ");
                sb.Append(Message);
            }

            if (MessageType == enType.progress)
            {
                sb.Append(" - ");
                sb.Append(Value);
                sb.Append('%');
            }

            if(MessageType == enType.counter)
            {
                sb.Append(" - ");
                sb.Append(Value);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same layout as ToString(bool) but without the source and type columns.
        /// </summary>
        public string ToShortString(bool localTime)
        {
            StringBuilder sb = new StringBuilder();
            if (localTime) sb.Append(Time.ToLocalTime().ToString("yy/MM/dd HH:mm:ss.fff"));
            else sb.Append(Time.ToString("yy/MM/dd HH:mm:ss.fff"));

            if (Message != null)
            {
                sb.Append(" - ");
                sb.Append(Message);
            }

            if (MessageType == enType.progress)
            {
                sb.Append(" - ");
                sb.Append(Value);
                sb.Append('%');
            }

            if (MessageType == enType.counter)
            {
                sb.Append(" - ");
                sb.Append(Value);
            }

            return sb.ToString();
        }

        public bool SameSource(bbAppLogMessage msg)
        {
            return Source.IsSameSource(msg.Source);
        }

        /// <summary>
        /// Called from bbAppLogBase_ths.Write, so Time is the moment of writing, not the moment a
        /// listener receives the message.
        /// </summary>
        public bbAppLogMessage(bbAppLogBase_ths log, enType type, string message, string description, long value, ConsoleColor color = ConsoleColor.White, object? data = null)       
        {
            Time = DateTime.UtcNow;
            MessageType = type;
            Source = new bbAppLogMessageSource(log);
            Message = message;
            Description = description;
            Value = value;
            Color = color;
            if (data != null) DataReference = new WeakReference(data);
            else DataReference = null;
        }
    }

    // Base class
    public abstract class bbAppLogBase_ths
    {
        /// <summary>
        /// IDs come from one process-wide counter behind a static lock, so concurrent constructors
        /// never get the same ID. The counter starts at 1, so no log gets 0, which
        /// bbAppLogFilter_ths uses to mean no instance restriction.
        /// </summary>
        private static readonly object lockGenObj = new object();
        private static ulong ID_GEN = 1;
        private static ulong GENID()
        {
            lock (lockGenObj)
            {
                return ID_GEN++;
            }
        }

        /// <summary>
        /// Guards parent and name only; ID and Class are set once in the constructor.
        /// </summary>
        private readonly object lockObj = new object();

        /// <summary>
        /// The sys default is always replaced by the constructor argument.
        /// </summary>
        public string Class { get; } = "sys";
        private string name = "default";
        public bbAppLogBase_ths(string className, bbAppLogBase_ths? parent = null)
        {
            ID = GENID();

            Class = className;
            this.parent = parent;
        }

        public ulong ID { get; }

        private bbAppLogBase_ths? parent;
        public bbAppLogBase_ths? Parent { get{ lock (lockObj) return parent; } set { lock (lockObj) parent = value; } }
        public string? Name { get { lock (lockObj) return name; } set { lock (lockObj) name = value; } }

        /// <summary>
        /// Recurses to the root first and adds itself afterwards, so tree ends up ordered root
        /// first and this log last. Each level holds its own lock while calling its parent, so
        /// locks are taken from child towards root.
        /// </summary>
        internal void GetLogTree(List<bbAppLogBase_ths> tree)
        {
            lock (lockObj)
            {
                if (parent != null) parent.GetLogTree(tree);
                tree.Add(this);
            }
        }

        // log write
        public void Write(bbAppLogMessage.enType type,string message, string description, long value, ConsoleColor color = ConsoleColor.White, object? data = null)
        {
            // Writing is synchronous: the monitor stores the message and runs each live listener
            // before this returns.
            bbAppLogMonitor_ths.Write(new bbAppLogMessage(this, type, message, description, value, color, data));
        }

        public virtual string ToFullString()
        {
            bbAppLogMessageSource source = new bbAppLogMessageSource(this);
            return source.ToString();
        }
        /// <summary>
        /// The ID is padded with zeros to 12 digits, and the bracketed part is left out when Name
        /// was set to null. ID 42, class io and name default give 000000000042 : io [ default ].
        /// </summary>
        public override string ToString()
        {
            return ID.ToString().PadLeft(12, '0') + " : " + Class + ((name != null) ? (" [ " + name + " ]") : "");
        }
    }

    // class that simplify add counting and progress to log
    public class bbAppProgress_ths : bbAppLogBase_ths
    {
        /// <summary>
        /// A separate lock from the base class's private one; it guards this class's cancel state,
        /// counter and indent.
        /// </summary>
        private readonly object lockObj = new object();

        public bbAppProgress_ths(string className, bbAppLogBase_ths? parent = null) : base(className, parent)
        {
        }

        /// <summary>A note on the work (e.g. the note of the evaluation being loaded).</summary>
        public string? Note { get; set; }

        /// <summary>
        /// Created lazily by whichever of CancelRequest or CancellationToken is used first, and
        /// never replaced, so every token handed out comes from the same source.
        /// </summary>
        private CancellationTokenSource? cancelSource;
        private bool cancelRequest;
        public bool CancelRequest 
        {
            get { lock(lockObj) return cancelRequest; } 
            // Setting true records the request and cancels the shared source; Cancel runs after
            // the lock is released so that callbacks registered on the token do not run while
            // lockObj is held. Setting false only clears the flag: a source already cancelled
            // stays cancelled, and its tokens keep reporting cancellation.
            set 
            { 
                CancellationTokenSource? cancelToExecute = null;
                lock (lockObj)
                { 
                    cancelRequest = value;

                    if (value)
                    {
                        if (cancelSource == null)
                        {
                            cancelSource = new CancellationTokenSource();
                        }

                        cancelToExecute = cancelSource;
                    }
                }

                cancelToExecute?.Cancel();
            }
        }

        public CancellationToken CancellationToken
        {
            // Creates the source if needed. If a request is recorded but the source is not yet
            // cancelled (the setter may be between its lock and its Cancel call), it cancels here,
            // so a caller that sees CancelRequest true gets a cancelled token; a second Cancel has
            // no further effect.
            get 
            {
                CancellationTokenSource cs;
                bool cancel;
                lock (lockObj)
                {
                    if (cancelSource == null) cancelSource = new CancellationTokenSource();
                    cs = cancelSource;
                    cancel = cancelRequest && cs.IsCancellationRequested == false;
                }

                if(cancel) cs.Cancel();
                return cs.Token; 
            }
        }

        private long counter;
        public long Counter { get { lock(lockObj) return counter; } set { lock(lockObj) counter = value; } }

        public void WriteBegin(string message, ConsoleColor color = ConsoleColor.DarkMagenta)
        {
            Write(bbAppLogMessage.enType.begin, message, string.Empty, 0, color);
        }

        public void WriteEnd(string message, ConsoleColor color = ConsoleColor.DarkMagenta)
        {
            Write(bbAppLogMessage.enType.end, message, string.Empty, 0, color);
        }

        private int indent;

        /// <summary>Indents the messages WriteInfo writes by one more level (two spaces).</summary>
        public void Indent() { lock (lockObj) indent++; }

        /// <summary>
        /// Stops at zero, so an extra Outdent cannot make the level negative.
        /// </summary>
        public void Outdent() { lock (lockObj) if (indent > 0) indent--; }

        /// <summary>A message at the current indent level.</summary>
        public void WriteInfo(string message, ConsoleColor color = ConsoleColor.White)
        {
            int level;
            lock (lockObj) level = indent;
            // Two spaces per level: at level 3 the message gets six leading spaces. The level is
            // read under the lock, but the write happens outside it.
            WriteMessage(new string(' ', 2 * level) + message, color);
        }

        public void WriteMessage(string message, ConsoleColor color = ConsoleColor.White)
        {
            Write(bbAppLogMessage.enType.message, message, string.Empty, 0, color);
        }

        public void WriteWarning(string message, ConsoleColor color = ConsoleColor.Yellow)
        {
            Write(bbAppLogMessage.enType.warning, message, string.Empty, 0, color);
        }

        public void WriteProgress(string message, int procent, ConsoleColor color = ConsoleColor.DarkYellow)
        {
            Write(bbAppLogMessage.enType.progress, message, string.Empty, procent, color);
        }

        /// <summary>
        /// Maps position within min..max to a whole percentage clamped to 0..100. For min 10, max
        /// 30 and position 15, the range is 20 and the offset 5, giving 25. When max is not above
        /// min the result is 100. Math.Round rounds half to even, so 12.5 becomes 12.
        /// </summary>
        public void WriteProgress(string message, double min, double max, double position, ConsoleColor color = ConsoleColor.DarkYellow)
        {
            double r = max - min;
            double pos = position - min;

            double procent = 100;
            if (r > 0)
            {
                procent = Math.Round(pos / r * 100);
                if (procent < 0) procent = 0;
                if (procent > 100) procent = 100;
            }

            WriteProgress(message, (int)procent, color);
        }

        public void WriteCounter(string message, ConsoleColor color = ConsoleColor.DarkYellow)
        {
            // ++Counter reads and then writes the property, so the logged Value is the new count:
            // starting from zero, the first call logs 1 and the next logs 2. Set Counter to
            // restart the count.
            Write(bbAppLogMessage.enType.counter, message, string.Empty, ++Counter, color);
        }

        public void WriteError(string message,string description="", ConsoleColor color = ConsoleColor.Red)
        {
            Write(bbAppLogMessage.enType.error, message, description, 0, color);
        }

        /// <summary>
        /// data reaches listeners only through the message's weak reference, so it is usable only
        /// while something else keeps it alive.
        /// </summary>
        public void WriteAction(string message, object? data = null, string description="", ConsoleColor color = ConsoleColor.DarkGreen)
        {
            Write(bbAppLogMessage.enType.action, message, description, 0, color,data);
        }

        public void WriteDebug(string message, object? data = null, string description="", ConsoleColor color = ConsoleColor.DarkGray)
        {
            Write(bbAppLogMessage.enType.debug, message, description, 0, color,data);
        }
    }

    // static Monitor object
    public static class bbAppLogMonitor_ths
    {
        #region A. listeners managenment
        static readonly object lockObj = new object();
        /// <summary>
        /// Holds weak slots rather than the listeners themselves, so registering does not keep a
        /// listener alive. A slot whose target was collected is set to null and later refilled by
        /// Register.
        /// </summary>
        static readonly List<ListenerWeakReference> listeners = new List<ListenerWeakReference>();


        /// <summary>
        /// The most recent messages, replayed to listeners that ask for history when they register;
        /// all writers share it under lockObj.
        /// </summary>
        private static readonly bbCircularBuffer_ths<bbAppLogMessage> history = new bbCircularBuffer_ths<bbAppLogMessage>(1000);

        public class ListenerWeakReference
        {
            public WeakReference<bbAppLogListener>? ListenerReference { get; set; }
            /// <summary>
            /// Reading this clears ListenerReference when the target has been collected, which
            /// marks the slot free for reuse.
            /// </summary>
            public bbAppLogListener? Listener
            {
                get
                {
                    if (ListenerReference == null) return null;
                    if (ListenerReference.TryGetTarget(out var t)) return t;
                    ListenerReference = null;
                    return null;
                }
            }
            /// <summary>
            /// Delivers on the calling thread, or frees the slot if the listener has been
            /// collected.
            /// </summary>
            public void Invoke(bbAppLogMessage msg)
            {
                if (ListenerReference == null) return;
                if (ListenerReference.TryGetTarget(out var t))
                {
                    t.MessageInput(msg);
                }
                else
                {
                    ListenerReference = null;
                }
            }
            public ListenerWeakReference(bbAppLogListener lis)
            {
                ListenerReference = new WeakReference<bbAppLogListener>(lis);
            }
        }

        /// <summary>
        /// Under the global lock it first replays history if asked, then rejects a second
        /// registration of the same object, then fills the first free slot or appends a new one.
        /// The duplicate check reads Listener, which also frees dead slots, so the reuse loop after
        /// it can find them.
        /// </summary>
        public static void Register(bbAppLogListener listener, bool sendHistory = false)
        {
            lock (lockObj)
            {
                if (sendHistory)
                {
                    var msgs = history.GetAll(false);
                    foreach (var msg in msgs) listener.MessageInput(msg);
                }

                foreach (var lisWeak in listeners)
                {
                    if (lisWeak.Listener == listener) throw new Exception("bbAppLogMonitor_ths:Duplicate listener registration is not allowed, possible app error !");
                }

                foreach (var lisWeak in listeners)
                {
                    if (lisWeak.ListenerReference == null)
                    {
                        lisWeak.ListenerReference = new WeakReference<bbAppLogListener>(listener);
                        return;
                    }
                }


                listeners.Add(new ListenerWeakReference(listener));
            }
        }
        #endregion

        // log write
        public static void Write(bbAppLogMessage msg)
        {
            // Each listener runs inside this global lock on the writer's thread, so listeners see
            // messages one at a time in write order and a slow listener holds up every writer.
            // bbAppLogUIListener posts its work to the UI scheduler instead of running it here.
            lock (lockObj)
            {
                history.Add(msg);

                foreach (var lis in listeners) lis.ListenerReference?.TryGetTarget(out _);

                foreach (var lis in listeners)
                {
                    lis.Invoke(msg);
                }
            }
        }
    }

    // class messageFilter
    public class bbAppLogFilter_ths
    {
        private readonly object lockObj = new object();

        /// <summary>
        /// While false, Allowed passes every message and ignores the type flags and the instance;
        /// SetSource with a log turns it on.
        /// </summary>
        private bool enabled=false;
        public bool Enabled { get{ lock (lockObj) return enabled; } set{ lock (lockObj) enabled = value; } }

        private bool error = true;
        public bool Error { get { lock (lockObj) return error; } set { lock (lockObj) error = value; } }

        private bool warning = true;
        public bool Warning { get { lock (lockObj) return warning; } set { lock (lockObj) warning = value; } }

        private bool message = true;
        public bool Message { get { lock (lockObj) return message; } set { lock (lockObj) message = value; } }

        private bool debug = true;
        public bool Debug { get { lock (lockObj) return debug; } set { lock (lockObj) debug = value; } }

        private bool progress = true;
        public bool Progress { get { lock (lockObj) return progress; } set { lock (lockObj) progress = value; } }

        private bool counter = true;
        public bool Counter { get { lock (lockObj) return counter; } set { lock (lockObj) counter = value; } }

        private bool begin = true;
        public bool Begin { get { lock (lockObj) return begin; } set { lock (lockObj) begin = value; } }

        private bool end = true;
        public bool End { get { lock (lockObj) return end; } set { lock (lockObj) end = value; } }

        private bool action = true;
        public bool Action { get { lock (lockObj) return action; } set { lock (lockObj) action = value; } }

        /// <summary>
        /// Sets all nine type flags at once and leaves Enabled and InstanceID unchanged.
        /// </summary>
        public void SetAllTypes(bool value)
        {
            lock (lockObj)
            {
                error = value;
                warning = value;
                message = value;
                debug = value;
                progress = value;
                counter = value;
                begin = value;
                end = value;
                action = value;
            }
        }

        /// <summary>
        /// Zero means no instance restriction; log IDs start at 1, so no real log matches zero.
        /// </summary>
        private ulong instanceID;
        public ulong InstanceID { get { lock (lockObj) return instanceID; } set { lock (lockObj) instanceID = value; } }

        /// <summary>
        /// Passes the message when any ID in its source's Instances equals instanceID. It does not
        /// look at Enabled.
        /// </summary>
        public bool InstanceAllowed(bbAppLogMessage msg)
        {
            lock (lockObj)
            {
                if (instanceID == 0) return true;
                foreach(var ins in msg.Source.Instances)
                {
                    if (ins == instanceID) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A log restricts the filter to that log's ID and enables filtering. Null only clears the
        /// restriction and leaves Enabled and the type flags as they were.
        /// </summary>
        public void SetSource(bbAppLogBase_ths? progress)
        {
            lock (lockObj)
            {
                if (progress == null)
                {
                    instanceID = 0;
                    return;
                }

                enabled = true;
                instanceID = progress.ID;
            }
        }


        /// <summary>
        /// Only the lowercase names are tested, which also covers the capitalised aliases because
        /// they share values. InstanceAllowed takes lockObj again, which the same thread may do
        /// because lock is reentrant.
        /// </summary>
        public bool Allowed(bbAppLogMessage msg)
        {
            lock (lockObj)
            {
                if (!enabled) return true;

                if (msg.MessageType == bbAppLogMessage.enType.error && error == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.warning && warning == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.message && message == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.debug && debug == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.progress && progress == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.counter && counter == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.begin && begin == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.end && end == false) return false;
                if (msg.MessageType == bbAppLogMessage.enType.action && action == false) return false;

                if (InstanceAllowed(msg) == false) return false;

                return true;
            }
        }
    }

    // Listener - class that accept messages from log monitor
    public class bbAppLogListener
    {
        /// <summary>
        /// Registers with the monitor from here, so with history true the stored messages go
        /// through MessageInput and OnNewMessage before any derived constructor body runs.
        /// </summary>
        public bbAppLogListener(string id, bool history=false)
        {
            ID = id;
            bbAppLogMonitor_ths.Register(this, history);
        }

        public string ID { get; }
        public bbAppLogFilter_ths Filter { get; } = new bbAppLogFilter_ths();


        internal void MessageInput(bbAppLogMessage message)
        {
            // The filter is applied before both outputs: the event first, then the virtual
            // handler.
            if (!Filter.Allowed(message)) return;
            
            OnNewMessageEvent_NotSynchronizedThread?.Invoke(message);
            OnNewMessage(message);
        }

        /// <summary>
        /// Raised on whichever thread wrote the message, while the monitor lock is held.
        /// </summary>
        public event Action<bbAppLogMessage> OnNewMessageEvent_NotSynchronizedThread;

        protected virtual void OnNewMessage(bbAppLogMessage message)
        {
        }
    }

    // Read Log messages to list
    public class bbAppLogReader : bbAppLogListener
    {
        readonly object lockObj = new object();
        /// <summary>
        /// Messages received since the last ReadMessages call, capped at 1000.
        /// </summary>
        private List<bbAppLogMessage> messages = new List<bbAppLogMessage>();
        private long lost = 0;

        public bbAppLogReader(string id, bool history = false):base(id,history)
        {

        }

        /// <summary>A reader of one log and the logs below it.</summary>
        public bbAppLogReader(bbAppLogBase_ths log, bool history = false):base(log.Class, history)
        {
            // Registration and any history replay happen in the base constructor, before this
            // restricts the filter, so replayed messages are not limited to this log.
            Filter.SetSource(log);
        }

        /// <summary>
        /// Total dropped over the reader's life; ReadMessages does not reset it.
        /// </summary>
        public long Lost { get { lock (lockObj) return lost; } }

        protected override void OnNewMessage(bbAppLogMessage message)
        {
            lock (lockObj)
            {
                messages.Add(message);

                // Removes from the end, which is the message just added. Once 1000 are waiting,
                // the older messages are kept and each newer one is dropped and counted in lost.
                while(messages.Count > 1000)
                {
                    messages.RemoveAt(messages.Count - 1);
                    lost++;
                }
            }
        }

        /// <summary>
        /// Returns the waiting messages as a new list in arrival order and empties the buffer, so
        /// each message is returned once.
        /// </summary>
        public List<bbAppLogMessage> ReadMessages()
        {
            lock (lockObj)
            {
                List<bbAppLogMessage> list = new List<bbAppLogMessage>();
                list.AddRange(messages);
                messages.Clear();
                return list;
            }
        }
    }

    // Display log to UI in the UI main thread
    public class bbAppLogUIListener : bbAppLogListener
    {
        private readonly TaskScheduler uiTaskContext;
        private readonly Action<bbAppLogMessage>? onMessage;

        /// <summary>
        /// Must be constructed on a thread with a synchronization context, such as the UI thread,
        /// because TaskScheduler.FromCurrentSynchronizationContext throws otherwise. The base
        /// constructor registers before these fields are set, so a message written meanwhile on
        /// another thread finds onMessage null and is dropped.
        /// </summary>
        public bbAppLogUIListener(string ID,Action<bbAppLogMessage>? onMessage) : base(ID, false)
        {
            uiTaskContext = TaskScheduler.FromCurrentSynchronizationContext();
            this.onMessage = onMessage;
        }

        /// <summary>
        /// Posts onMessage to the UI scheduler and returns at once, so the writer, still inside the
        /// monitor lock, does not wait for the UI.
        /// </summary>
        protected override void OnNewMessage(bbAppLogMessage message)
        {
            if (Filter.Allowed(message) == false) return;
            if (onMessage == null) return;

            if (uiTaskContext == null)
            {
                onMessage(message);
            }
            else
            {
                Task.Factory.StartNew(() => 
                { 
                    onMessage(message);
                }, CancellationToken.None, TaskCreationOptions.None, uiTaskContext);
            }
        }
    }
}
