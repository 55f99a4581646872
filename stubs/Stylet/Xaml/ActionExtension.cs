// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Stylet.Xaml
{
    /// <summary>
    /// {s:Action MethodName}: on an event, a handler calling the method on the element's View.ActionTarget;
    /// on an ICommand property, a command doing so, guarded by a bool property Can{MethodName} when the target has one.
    /// </summary>
    public class ActionExtension : MarkupExtension
    {
        // Commands per element, told when the element's (inherited) ActionTarget changes.
        private static readonly ConditionalWeakTable<DependencyObject, List<ActionCommand>> commands =
            new ConditionalWeakTable<DependencyObject, List<ActionCommand>>();

        public ActionExtension(string method)
        {
            Method = method;
        }

        /// <summary>
        /// Method is the only setting here, unlike Stylet's ActionExtension, which also has
        /// NullTarget and ActionNotFound to choose what happens when there is no target or no such
        /// method; this stub always does nothing (event) or disables (command) on a null target and
        /// throws on a missing method.
        /// </summary>
        [ConstructorArgument("method")]
        public string Method { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var provideValueTarget = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

            // Inside a template: WPF asks again for every element made from it.
            if (!(provideValueTarget?.TargetObject is DependencyObject element))
                return this;

            switch (provideValueTarget.TargetProperty)
            {
                case EventInfo clrEvent:
                    return new EventAction(element, Method).CreateHandler(clrEvent.EventHandlerType);
                case MethodInfo addHandler when addHandler.GetParameters().Length == 2:
                    // Attached event: the static Add{Event}Handler(DependencyObject, handler) method.
                    return new EventAction(element, Method).CreateHandler(addHandler.GetParameters()[1].ParameterType);
                case DependencyProperty property when typeof(ICommand).IsAssignableFrom(property.PropertyType):
                    var command = new ActionCommand(element, Method);
                    commands.GetOrCreateValue(element).Add(command);
                    return command;
                default:
                    throw new InvalidOperationException($"{{s:Action {Method}}} can only be used on an event or an ICommand property.");
            }
        }

        internal static void OnActionTargetChanged(DependencyObject element, object newTarget)
        {
            if (commands.TryGetValue(element, out List<ActionCommand> list))
            {
                foreach (ActionCommand command in list)
                    command.SetTarget(newTarget);
            }
        }

        internal static IEnumerable<MethodInfo> FindMethods(object target, string method)
        {
            MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == method && !m.IsGenericMethodDefinition)
                .ToArray();
            if (methods.Length == 0)
                throw new InvalidOperationException($"{{s:Action {method}}}: the ActionTarget {target.GetType().FullName} has no public method {method}.");
            return methods;
        }

        internal static bool Accepts(MethodInfo method, object[] arguments)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != arguments.Length)
                return false;
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                bool fits = arguments[i] == null
                    ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null
                    : type.IsInstanceOfType(arguments[i]);
                if (!fits)
                    return false;
            }
            return true;
        }

        internal static void Invoke(object target, MethodInfo method, object[] arguments)
        {
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    /// <summary>Handler for one event on one element: calls M(), M(args) or M(sender, args) on the ActionTarget.</summary>
    internal sealed class EventAction
    {
        private readonly DependencyObject element;
        private readonly string method;

        public EventAction(DependencyObject element, string method)
        {
            this.element = element;
            this.method = method;
        }

        public Delegate CreateHandler(Type handlerType)
        {
            // Parameter contravariance lets (object, object) stand in for any (object sender, XxxEventArgs e) handler.
            return Delegate.CreateDelegate(handlerType, this, typeof(EventAction).GetMethod(nameof(OnEvent)));
        }

        public void OnEvent(object sender, object e)
        {
            object target = View.GetActionTarget(element);
            // No target yet (e.g. while the view is still being built): nothing to call.
            if (target == null)
                return;

            var candidates = new[] { new[] { sender, e }, new[] { e }, new object[0] };
            foreach (MethodInfo candidate in ActionExtension.FindMethods(target, method).OrderByDescending(m => m.GetParameters().Length))
            {
                object[] arguments = candidates.FirstOrDefault(a => ActionExtension.Accepts(candidate, a));
                if (arguments != null)
                {
                    ActionExtension.Invoke(target, candidate, arguments);
                    return;
                }
            }
            throw new InvalidOperationException($"{{s:Action {method}}}: no public method {method} on {target.GetType().FullName} takes (), ({e?.GetType().Name}) or (object, {e?.GetType().Name}).");
        }
    }

    /// <summary>Command for one element: calls M() or M(parameter) on the ActionTarget, enabled per Can{M}.</summary>
    internal sealed class ActionCommand : ICommand
    {
        private readonly DependencyObject element;
        private readonly string method;
        private readonly string guardName;
        private INotifyPropertyChanged observed;

        public ActionCommand(DependencyObject element, string method)
        {
            this.element = element;
            this.method = method;
            guardName = "Can" + method;
            SetTarget(View.GetActionTarget(element));
        }

        public event EventHandler CanExecuteChanged;

        public void SetTarget(object target)
        {
            if (observed != null)
                PropertyChangedEventManager.RemoveHandler(observed, OnTargetPropertyChanged, guardName);
            observed = target as INotifyPropertyChanged;
            if (observed != null)
                PropertyChangedEventManager.AddHandler(observed, OnTargetPropertyChanged, guardName);
            RaiseCanExecuteChanged();
        }

        public bool CanExecute(object parameter)
        {
            object target = View.GetActionTarget(element);
            if (target == null)
                return false;
            PropertyInfo guard = target.GetType().GetProperty(guardName, BindingFlags.Public | BindingFlags.Instance);
            if (guard == null || guard.PropertyType != typeof(bool) || guard.GetIndexParameters().Length != 0)
                return true;
            return (bool)guard.GetValue(target);
        }

        public void Execute(object parameter)
        {
            object target = View.GetActionTarget(element);
            if (target == null)
                return;

            foreach (MethodInfo candidate in ActionExtension.FindMethods(target, method).OrderByDescending(m => m.GetParameters().Length))
            {
                if (ActionExtension.Accepts(candidate, new[] { parameter }))
                {
                    ActionExtension.Invoke(target, candidate, new[] { parameter });
                    return;
                }
                if (candidate.GetParameters().Length == 0)
                {
                    ActionExtension.Invoke(target, candidate, new object[0]);
                    return;
                }
            }
            throw new InvalidOperationException($"{{s:Action {method}}}: no public method {method} on {target.GetType().FullName} takes () or ({parameter?.GetType().Name ?? "null"}).");
        }

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (element.Dispatcher.CheckAccess())
                RaiseCanExecuteChanged();
            else
                element.Dispatcher.BeginInvoke(new Action(RaiseCanExecuteChanged));
        }

        private void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
