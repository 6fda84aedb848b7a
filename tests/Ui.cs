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

    private class CountingContext : SynchronizationContext
    {
        private readonly WindowsFormsSynchronizationContext inner = new WindowsFormsSynchronizationContext();
        public int Pending;
        public override void Post(SendOrPostCallback callback, object state) { inner.Post(callback, state); }
        public override void Send(SendOrPostCallback callback, object state) { inner.Send(callback, state); }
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
            var context = new CountingContext();
            SynchronizationContext.SetSynchronizationContext(context);
            var closer = new System.Windows.Forms.Timer { Interval = 50 };
            closer.Tick += (sender, e) => CloseBoxes();
            closer.Start();
            try
            {
                body();
                if (SynchronizationContext.Current != context)
                    throw new InvalidOperationException("the window replaced the test's synchronization context");
                for (int i = 0; i < 2000 && context.Pending > 0; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            closer.Stop();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>Runs a handler or other method of the form by name; async handlers finish within Run.</summary>
    public static void Handle(object form, string handler)
    {
        var method = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
        try
        {
            method.Invoke(form, method.GetParameters().Length == 2 ? new object[] { form, EventArgs.Empty } : null);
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
    }
}
