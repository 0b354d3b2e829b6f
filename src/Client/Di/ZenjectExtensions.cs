/*
 * Wires Zenject signals to command, method and view-model handlers, and registers view models with
 * prefab-backed views. The public Bind methods call BindSignal and then one of the private
 * ToCommand helpers. Each helper turns a command's Execute overload into the delegate shape the
 * signal's handler binder expects: it passes the signal argument through, converts it, replaces it
 * with a fixed value or drops it. Each handler binding in the Bind methods ends in AsSingle, so
 * its handler is created once and reused on every firing. The view-model methods bind the view
 * model as a single instance, with its IView and IViewModelBinding taken from a Resources prefab
 * named after the view-model type.
 */
using System;
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.IoC.Commands;
using Aftermath.IoC.View;
using Aftermath.Client.Views.UI.Providers;
using Zenject;

namespace Aftermath.Client.Di
{
    public static class ZenjectExtensions
    {
        /// <summary>
        /// Gives the binder the command's parameterless Execute as the method to call; the command
        /// instance itself is resolved from the container.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<THandler>(this SignalHandlerBinder binder)
            where THandler : ICommand
        {
            return binder.To<THandler>((x) => x.Execute);
        }

        /// <summary>
        /// Discards the signal's argument and calls the parameterless Execute, for commands that
        /// only need to know that the signal fired.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommandWithoutArg<TSignalArg, THandler>(this SignalHandlerBinder<TSignalArg> binder)
            where THandler : ICommand
        {
            return binder.To<THandler>((x, param) => x.Execute());
        }

        /// <summary>
        /// Captures arg when the binding is made, so every firing of a parameterless signal runs
        /// Execute with that same value; BindSignalToSound relies on this to pass a fixed sound id.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<TCommandArg, THandler>(this SignalHandlerBinder binder, TCommandArg arg)
            where THandler : ICommand<TCommandArg>
        {
            return binder.To<THandler>((x) => x.Execute(arg));
        }

        /// <summary>
        /// Forwards the signal argument unchanged, so the signal and the command must share the
        /// argument type TArg.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<TArg, THandler>(this SignalHandlerBinder<TArg> binder)
            where THandler : ICommand<TArg>
        {
            return binder.To<THandler>((x) => x.Execute);
        }

        /// <summary>
        /// Ignores whatever the signal carries and always passes the value captured when the
        /// binding is made.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<TSignalArg, TCommandArg, THandler>(
            this SignalHandlerBinder<TSignalArg> binder, TCommandArg arg)
            where THandler : ICommand<TCommandArg>
        {
            return binder.To<THandler>((x, param) => x.Execute(arg));
        }

        /// <summary>
        /// The converter runs on each firing, not when the binding is made, so it maps each signal
        /// argument as it arrives.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<TSignalArg, TCommandArg, THandler>(
            this SignalHandlerBinder<TSignalArg> binder, Func<TSignalArg, TCommandArg> converter)
            where THandler : ICommand<TCommandArg>
        {
            return binder.To<THandler>((x, param) => x.Execute(converter(param)));
        }
        
        /// <summary>
        /// Calls the converter on every firing, so the command argument is computed fresh each time
        /// rather than fixed when the binding is made.
        /// </summary>
        private static SignalFromBinder<THandler> ToCommand<TCommandArg, THandler>(
            this SignalHandlerBinder binder, Func<TCommandArg> converter)
            where THandler : ICommand<TCommandArg>
        {
            return binder.To<THandler>((x) => x.Execute(converter()));
        }

        /// <summary>
        /// Binds every interface of TSignal to resolve the TSignal instance that DeclareSignal
        /// registers, so code can inject the signal through its interfaces. It then attaches a
        /// handler that does nothing and declares the signal, returning the binder so the caller
        /// can keep configuring the declaration.
        /// </summary>
        public static SignalBinderWithId DeclareSignalWithInterfaces<TSignal>(this DiContainer container) where TSignal : ISignal
        {
            container.BindInterfacesTo<TSignal>().FromResolve();
            container.BindSignal<TSignal>().To(() => { });
            return container.DeclareSignal<TSignal>();
        }

        /// <summary>
        /// Same steps as the parameterless version, for signals carrying one TParam1 argument; the
        /// no-op handler takes that argument and ignores it.
        /// </summary>
        public static SignalBinderWithId DeclareSignalWithInterfaces<TSignal, TParam1>(this DiContainer container) where TSignal : ISignal<TParam1>
        {
            container.BindInterfacesTo<TSignal>().FromResolve();
            container.BindSignal<TParam1, TSignal>().To((TParam1 param) => { });
            return container.DeclareSignal<TSignal>();
        }

        public static void BindSignalToCommand<TSignal, TCommand>(this DiContainer container)
            where TSignal : ISignal
            where TCommand : ICommand
        {
            container.BindSignal<TSignal>().ToCommand<TCommand>().AsSingle();
        }
        
        public static void BindSignalToCommand<TSignal, TCommand, TCommandArg>(this DiContainer container, Func<TCommandArg> converter)
            where TSignal : ISignal
            where TCommand : ICommand<TCommandArg>
        {
            container.BindSignal<TSignal>().ToCommand<TCommandArg, TCommand>(converter).AsSingle();
        }
        
        /// <summary>
        /// The container is captured in the closure and handed to the converter on each firing, so
        /// the converter can resolve whatever it needs at that moment.
        /// </summary>
        public static void BindSignalToCommand<TSignal, TCommand, TCommandArg>(this DiContainer container, Func<DiContainer, TCommandArg> converter)
            where TSignal : ISignal
            where TCommand : ICommand<TCommandArg>
        {
            container.BindSignal<TSignal>().ToCommand<TCommandArg, TCommand>(() => converter(container)).AsSingle();
        }

        /// <summary>
        /// For signals that carry an argument but whose command takes none; the signal's value is
        /// dropped.
        /// </summary>
        public static void BindSignalToCommandWithoutArg<TSignal, TCommand, TSignalArg>(this DiContainer container)
            where TSignal : ISignal<TSignalArg>
            where TCommand : ICommand
        {
            container.BindSignal<TSignalArg, TSignal>().ToCommandWithoutArg<TSignalArg, TCommand>().AsSingle();
        }
        
        public static void BindSignalToCommand<TSignal, TCommand, TArg>(this DiContainer container)
            where TSignal : ISignal<TArg>
            where TCommand : ICommand<TArg>
        {
            container.BindSignal<TArg, TSignal>().ToCommand<TArg, TCommand>().AsSingle();
        }

        /// <summary>
        /// Passes the fixed arg to the command whatever value the signal carries.
        /// </summary>
        public static void BindSignalToCommand<TSignal, TSignalArg, TCommand, TCommandArg>(this DiContainer container, TCommandArg arg)
            where TSignal : ISignal<TSignalArg>
            where TCommand : ICommand<TCommandArg>
        {
            container.BindSignal<TSignalArg, TSignal>().ToCommand<TSignalArg, TCommandArg, TCommand>(arg).AsSingle();
        }

        public static void BindSignalToCommand<TSignal, TSignalArg, TCommand, TCommandArg>(this DiContainer container, Func<TSignalArg, TCommandArg> converter)
            where TSignal : ISignal<TSignalArg>
            where TCommand : ICommand<TCommandArg>
        {
            container.BindSignal<TSignalArg, TSignal>().ToCommand<TSignalArg, TCommandArg, TCommand>(converter).AsSingle();
        }
        
        /// <summary>
        /// Like the converter overload above, but the converter also receives this container,
        /// captured when the binding is made.
        /// </summary>
        public static void BindSignalToCommand<TSignal, TSignalArg, TCommand, TCommandArg>(this DiContainer container, Func<TSignalArg, DiContainer, TCommandArg> converter)
            where TSignal : ISignal<TSignalArg>
            where TCommand : ICommand<TCommandArg>
        {
            container.BindSignal<TSignalArg, TSignal>().ToCommand<TSignalArg, TCommandArg, TCommand>((TSignalArg signalArg) => converter(signalArg, container)).AsSingle();
        }

        /// <summary>
        /// methodGetter picks which method on the resolved THandler receives the signal argument,
        /// for handlers that are not commands.
        /// </summary>
        public static void BindSignalToMethod<TSignal, THandler, TArg>(this DiContainer container,
            Func<THandler, Action<TArg>> methodGetter)
            where TSignal : ISignal<TArg>
        {
            container.BindSignal<TArg, TSignal>().To(methodGetter).AsSingle();
        }

        /// <summary>
        /// Feeds each TModel value the signal carries into the resolved view model's UpdateModel.
        /// </summary>
        public static void BindSignalToUpdateModel<TSignal, TViewModel, TModel>(this DiContainer container)
            where TSignal : ISignal<TModel>
            where TViewModel : ViewModel<TModel>
        {
            container.BindSignal<TModel, TSignal>()
                .To<TViewModel>((x) => x.UpdateModel)
                .AsSingle();
        }

        /// <summary>
        /// Runs PlaySoundCommand with soundId each time the signal fires.
        /// </summary>
        public static void BindSignalToSound<TSignal>(this DiContainer container, string soundId) 
            where TSignal : ISignal
        {
            container.BindSignal<TSignal>().ToCommand<string, PlaySoundCommand>(soundId).AsSingle();
        }

        /// <summary>
        /// Variant for signals that carry an argument; the signal's value is ignored and only
        /// soundId reaches PlaySoundCommand.
        /// </summary>
        public static void BindSignalToSound<TSignal, TSignalArg>(this DiContainer container, string soundId) 
            where TSignal : ISignal<TSignalArg>
        {
            container.BindSignal<TSignalArg, TSignal>().ToCommand<TSignalArg, string, PlaySoundCommand>(soundId).AsSingle();
        }

        /// <summary>
        /// IView and IViewModelBinding come from a Resources prefab named after the view-model
        /// type, e.g. a class MenuViewModel gives the resource name "MenuViewModel".
        /// WhenInjectedInto limits both to that view model.
        /// </summary>
        public static void BindViewModel<TViewModel>(this DiContainer container) where TViewModel : ViewModel
        {
            container.Bind<TViewModel>().ToSelf().AsSingle();
            // Also exposes the view model as IDisposable so that the container's disposal handling
            // reaches it. AsSingle on the same concrete type makes Zenject reuse one instance.
            container.Bind<IDisposable>().To<TViewModel>().AsSingle();
            container.Bind<IView>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).AsSingle().WhenInjectedInto<TViewModel>();
            container.Bind<IViewModelBinding>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).AsSingle().WhenInjectedInto<TViewModel>();
        }
        
        /// <summary>
        /// Same bindings as above, but the prefab instances are placed under a transform group
        /// named by path.
        /// </summary>
        public static void BindViewModel<TViewModel>(this DiContainer container, string path) where TViewModel : ViewModel
        {
            container.Bind<TViewModel>().ToSelf().AsSingle();
            container.Bind<IDisposable>().To<TViewModel>().AsSingle();
            container.Bind<IView>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).UnderTransformGroup(path).AsSingle().WhenInjectedInto<TViewModel>();
            container.Bind<IViewModelBinding>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).UnderTransformGroup(path).AsSingle().WhenInjectedInto<TViewModel>();
        }
        
        /// <summary>
        /// Binds no IDisposable, unlike BindViewModel. The prefab is parented to the transform of
        /// the Canvas that the injection context's container resolves when the prefab is
        /// instantiated.
        /// </summary>
        public static void BindView<TViewModel>(this DiContainer container) where TViewModel : ViewModel
        {
            container.Bind<TViewModel>().ToSelf().AsSingle();
            container.Bind<IView>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).
                UnderTransform(ctx => ctx.Container.Resolve<UnityEngine.Canvas>().transform).AsSingle().WhenInjectedInto<TViewModel>();
            container.Bind<IViewModelBinding>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).
                UnderTransform(ctx => ctx.Container.Resolve<UnityEngine.Canvas>().transform).AsSingle().WhenInjectedInto<TViewModel>();
        }

        /// <summary>
        /// Adds IMountingPointsProvider, taken from the same prefab resource name, on top of the
        /// BindViewModel bindings.
        /// </summary>
        public static void BindViewModelForComplexView<TViewModel>(this DiContainer container) where TViewModel : ViewModel
        {
            BindViewModel<TViewModel>(container);
            container.Bind<IMountingPointsProvider>().FromComponentInNewPrefabResource(typeof(TViewModel).Name).AsSingle().WhenInjectedInto<TViewModel>();
        }

        public static void BindModel<TModel>(this DiContainer container)
        {
            container.Bind<TModel>().ToSelf().AsSingle();
        }
    }
}
