using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

// The window's tests share the program's settings and the message boxes, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs window code as the program's message loop does: on a thread of its own with the
/// WinForms synchronization context, pumping messages until every async handler it started has
/// finished. Message boxes shown meanwhile are closed, and their captions and texts kept.
/// </summary>
internal static class Ui
{
    public static readonly List<string> Boxes = new List<string>();

    /// <summary>Called once for each other dialog the window opens, to work it as a user would.</summary>
    public static Action<Form> OnDialog;

    private static readonly HashSet<Form> seen = new HashSet<Form>();
    private static CountingContext context;

    private class CountingContext : SynchronizationContext
    {
        private readonly Control marshal = new Control();
        public int Pending;
        public CountingContext() { marshal.CreateControl(); }
        public override void Post(SendOrPostCallback callback, object state) { marshal.BeginInvoke(callback, state); }
        public override void Send(SendOrPostCallback callback, object state) { marshal.Invoke(callback, state); }
        public override SynchronizationContext CreateCopy() { return this; }
        public override void OperationStarted() { Interlocked.Increment(ref Pending); }
        public override void OperationCompleted() { Interlocked.Decrement(ref Pending); }
    }

    public static void Run(Action body)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            Boxes.Clear();
            WindowsFormsSynchronizationContext.AutoInstall = false;
            context = new CountingContext();
            SynchronizationContext.SetSynchronizationContext(context);
            var closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (sender, e) => CloseBoxes();
            closer.Start();
            try
            {
                body();
                if (SynchronizationContext.Current != context)
                    throw new InvalidOperationException("the window replaced the test's synchronization context");
                Settle();
            }
            catch (Exception e)
            {
                error = e;
            }
            closer.Stop();
            OnDialog = null;
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Pumps messages until the async handlers started so far have finished.</summary>
    public static void Settle()
    {
        for (int i = 0; i < 2000 && context.Pending > 0; i++)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    /// <summary>Runs a handler or other method of the form by name; async handlers finish within Run.</summary>
    public static void Handle(object form, string handler, params object[] args)
    {
        var method = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
        try
        {
            method.Invoke(form, method.GetParameters().Length == 2 ? new object[] { form, EventArgs.Empty } : args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    public static T Get<T>(object form, string field)
    {
        return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    public static void Set(object form, string field, object value)
    {
        form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
    }

    private static void CloseBoxes()
    {
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
        {
            var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            Boxes.Add(box.Text + ": " + text?.GetValue(box));
            box.Close();
        }
        foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name != "MessageBoxForm" && seen.Add(f)).ToList())
            OnDialog?.Invoke(dialog);
    }
}
