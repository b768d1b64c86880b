/*
 * Checks presentation helpers: commands, step-counted tasks, the Required validator, the
 * expression parser, translation lookup, the background task service and regions. Three small
 * nested types stand in for collaborators: a dispatcher that runs delegates synchronously, a log
 * service that discards everything, and a key provider that returns the enum value's name. The
 * background test waits for both callbacks on a CountdownEvent before checking their results. It
 * then spins until the service reports no running tasks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Composite;
using Norlebex.General.Presentation.Infrastructure;
using Norlebex.General.Presentation.Localization;
using Norlebex.General.Presentation.Threading;
using Norlebex.General.Presentation.Threading.Tasks;
using Norlebex.General.Presentation.Validation;
using Norlebex.General.Presentation.ValueConverters.ExpressionConverter;
using Xunit;

namespace Norlebex.Tests.Presentation
{
    public class PresentationTests
    {
        /// <summary>
        /// Runs dispatched delegates at once, on the calling thread.
        /// </summary>
        private class ImmediateDispatcher : IDispatcher
        {
            /// <summary>
            /// All three dispatch methods call the delegate directly on the calling thread and
            /// ignore priority and timeout.
            /// </summary>
            public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) => method.DynamicInvoke(args);
            public object Invoke(Delegate method, DispatcherPriority priority, params object[] args) => method.DynamicInvoke(args);
            public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) => method.DynamicInvoke(args);
            public void PushFrame(DispatcherFrame dispatcherFrame) { }
            /// <summary>
            /// Always reports access, so callers never try to marshal to another thread.
            /// </summary>
            public bool CheckAccess() => true;
            public void AbortAllPendingOperations() { }
        }

        private class NoLog : IBackgroundTasksLogService
        {
            public void DebugFormat(string format, params object[] args) { }
            public void Debug(object message) { }
            public void Error(object message, Exception exception) { }
        }

        private class KeyProvider : IEnumLocalizationKeyProvider
        {
            public string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning) => enumValue.ToString();
        }

        [Fact]
        public void Command_AsksItsPredicateAndRaisesCanExecuteChanged()
        {
            var executed = 0;
            // The command adds its argument to the counter and may only run for positive values.
            var command = new Command<int>(n => executed += n, n => n > 0);
            var raised = 0;
            ((ICommand)command).CanExecuteChanged += (s, e) => raised++;

            // The predicate rejects 0.
            Assert.False(((ICommand)command).CanExecute(0));
            Assert.True(((ICommand)command).CanExecute(2));
            ((ICommand)command).Execute(2);
            command.RaiseCanExecuteChanged();

            Assert.Equal(2, executed);
            // Execute did not raise CanExecuteChanged; only the explicit RaiseCanExecuteChanged
            // call did, once.
            Assert.Equal(1, raised);
            // A command built without a predicate can always execute.
            Assert.True(new Command(o => { }).CanExecute(null));

            var received = new ArgumentException();
            ((ICommand)new Command<ArgumentException>(e => received = e)).Execute(new Exception());
            // The argument is not an ArgumentException, so the typed command runs with null, and
            // received changes from its initial object to null.
            Assert.Null(received);
        }

        [Fact]
        public void Task_IsFinishedOnceAllItsStepsArePerformed()
        {
            var task = new Task("steps");
            // The step counter expects exactly 49 calls before the task is finished.
            var steps = task.InitializeSteps(49);
            for (var i = 0; i < 49; i++)
            {
                steps.StepHasBeenPerformed();
            }
            task.Finish();

            Assert.Equal(TaskState.Finished, task.State);
        }

        [Fact]
        public void Required_AcceptsAnyValueAndRejectsAMissingOne()
        {
            Assert.Null(new RequiredAttribute().Validate("Age", 42));
            // A null value yields an error string made of "Required" and the property name,
            // separated by a semicolon; a valid value yields null.
            Assert.Equal("Required;Age", new RequiredAttribute().Validate("Age", null));
        }

        [Fact]
        public void ExpressionParser_AppliesALeadingNotToTheFirstOperandAndRejectsAnUnclosedPlaceholder()
        {
            // The "!" binds only to [0], and "^" combines both operands as a logical AND. [false,
            // false] gives true AND false = false, and [false, true] gives true AND true = true.
            var expression = new ExpressionParser().ParseExpression(new ExpressionScanner("![0]^[1]"));
            Assert.False(expression.EvaluateBool(new object[] { false, false }));
            Assert.True(expression.EvaluateBool(new object[] { false, true }));

            var parse = System.Threading.Tasks.Task.Run(() => new ExpressionParser().ParseExpression(new ExpressionScanner("[0")));
            // Parsing runs on a separate task with a five-second wait. A parse error surfaces as
            // an AggregateException from Wait; a parse that never ends would make Wait return
            // false instead, failing the assertion.
            Assert.Throws<AggregateException>(() => parse.Wait(5000));
        }

        [Fact]
        public void TranslationManager_TranslatesFromAssemblyResourcesInTheChosenLanguage()
        {
            // Translations are loaded from resources in the test assembly; the key provider only
            // matters for enum values.
            var manager = new TranslationManager(LocalizationHelper.CreateTranslationProvider(new[] { "Norlebex.Tests" }), new KeyProvider());
            var changes = 0;
            manager.LanguageChanged += (s, e) => changes++;

            Assert.Equal("Hello", manager.Translate("Greeting"));
            manager.ChangeLanguage(new CultureInfo("de-DE"));
            // Choosing the current language again raises no event, so two calls give one change.
            manager.ChangeLanguage(new CultureInfo("de-DE"));

            Assert.Equal("Hallo", manager.Translate("Greeting"));
            Assert.Equal(1, changes);
            // An unknown key is returned in square brackets rather than causing an exception.
            Assert.Equal("[Missing]", manager.Translate("Missing"));
            // The neutral culture "de" is rejected; only the specific culture "de-DE" is accepted.
            Assert.Throws<ArgumentException>(() => manager.ChangeLanguage(new CultureInfo("de")));
        }

        [Fact]
        public void BackgroundTasksService_HandsTheResultOrTheExceptionToTheCallback()
        {
            var service = new BackgroundTasksService(new ImmediateDispatcher(), new NoLog());
            object result = null;
            Exception error = null;
            // Counts down once in each completion callback, so Wait returns only after both tasks
            // are done.
            using (var done = new CountdownEvent(2))
            {
                // The task data 21 is doubled in the background, and EndTask<int> returns 42 in
                // the callback.
                service.PerformInBackground("ok", update => (int)update.TaskData * 2, finished => { result = finished.EndTask<int>(); done.Signal(); }, 21);
                service.PerformInBackground("fails", update => throw new InvalidOperationException("boom"), finished =>
                {
                    // EndTask rethrows the exception from the background work, so it is caught
                    // here.
                    try { finished.EndTask(); } catch (Exception e) { error = e; }
                    done.Signal();
                }, null);
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            }

            Assert.Equal(42, result);
            Assert.Equal("boom", error.Message);
            // The running count drops to zero only after the callbacks, so it is polled for up to
            // five seconds.
            Assert.True(SpinWait.SpinUntil(() => service.RunningBackgroundTasksCount == 0, 5000));
        }

        [Fact]
        public void Region_ActivatingAViewDeactivatesTheOtherInASingleActiveViewRegion()
        {
            // A SingleActiveView region keeps at most one view active at a time.
            var region = new Region(RegionType.SingleActiveView);
            RegionActiveViewsChangedEventArgs last = null;
            var changes = 0;
            region.ActiveViewsChanged += (s, e) => { changes++; last = e; };
            region.Add("search");
            region.Add("upgrade");

            region.Activate("search");
            Assert.Equal(new object[] { "search" }, region.ActiveViews.ToArray());
            region.Activate("upgrade");

            Assert.Equal(new object[] { "upgrade" }, region.ActiveViews.ToArray());
            Assert.Equal(new object[] { "search", "upgrade" }, region.Views.ToArray());
            // One event for each Activate; the switch from "search" to "upgrade" raises a single
            // event.
            Assert.Equal(2, changes);
            // That single event carries both the deactivated view and the newly activated one.
            Assert.Equal(new object[] { "search" }, last.DeactivatedViews);
            Assert.Equal(new object[] { "upgrade" }, last.ActivatedViews);
            // Activating a view that was never added throws ArgumentException.
            Assert.Throws<ArgumentException>(() => region.Activate("unknown"));
        }
    }
}
