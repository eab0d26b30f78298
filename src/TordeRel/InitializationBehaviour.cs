using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Base of the framework's behaviours. Awake runs the initialisation routine AwakeEx, which waits
    /// for the services it looks up with GetService; OnEnableEx/OnDisableEx/OnDestroyEx and
    /// OnServiceChanged follow once it has finished. Changes of the services are delivered
    /// synchronously through OnServiceChanged, HasChanged tells which service changed.
    /// </summary>
    public class InitializationBehaviour : MonoBehaviour, IDependencyObject
    {
        /// <summary>
        /// Yielded by a routine that waits for another behaviour's initialisation.
        /// </summary>
        private static readonly object waitForInitialization = new object();

        /// <summary>
        /// Behaviours whose routine waits for another's initialisation, in the order they parked.
        /// </summary>
        private static readonly List<InitializationBehaviour> parked = new List<InitializationBehaviour>();
        private static bool isPumping;
        private static bool pumpAgain;

        private IEnumerator initialization;
        private bool isStepping;
        private bool isParked;
        private bool isInitialized;
        private bool isReady;
        private bool isEnabledEx;
        private bool isDestroyed;

        private readonly List<object> dependencies = new List<object>();
        private readonly List<KeyValuePair<IDependencyObject, Action<IDependencyObject>>> subscriptions =
            new List<KeyValuePair<IDependencyObject, Action<IDependencyObject>>>();
        private object changedDependency;
        private bool allChanged;

        private readonly List<CoroutineEx> coroutines = new List<CoroutineEx>();

        public event Action<IDependencyObject> Changed;

        protected virtual void Awake()
        {
            if (!Initializer.TryEnqueue(this))
            {
                BeginInitialization();
            }
        }

        private void OnEnable()
        {
            if (isInitialized)
            {
                EnableEx();
            }
        }

        private void OnDisable()
        {
            // Unity ends the coroutines of a deactivated GameObject, so they count as finished.
            if (!gameObject.activeInHierarchy)
            {
                SetCoroutinesStopped();
            }

            if (isEnabledEx)
            {
                isEnabledEx = false;
                OnDisableEx();
            }
        }

        private void OnDestroy()
        {
            isDestroyed = true;
            initialization = null;
            SetParked(false);
            SetCoroutinesStopped();

            foreach (var subscription in subscriptions)
            {
                subscription.Key.Changed -= subscription.Value;
            }
            subscriptions.Clear();

            OnDestroyEx();
        }

        /// <summary>
        /// The initialisation routine. Overrides return WaitAll(base.AwakeEx(), GetService(out ...), ...)
        /// or yield it and go on after it.
        /// </summary>
        protected virtual IEnumerable AwakeEx()
        {
            return new object[0];
        }

        protected virtual void OnEnableEx()
        {
        }

        protected virtual void OnDisableEx()
        {
        }

        protected virtual void OnDestroyEx()
        {
        }

        /// <summary>
        /// Called after initialisation and each enable with every service flagged as changed, and
        /// at once whenever a service raises Changed while this behaviour is enabled.
        /// </summary>
        protected virtual void OnServiceChanged()
        {
        }

        /// <summary>
        /// Raises Changed, so the behaviours depending on this one get OnServiceChanged.
        /// </summary>
        protected void SetChanged()
        {
            var changed = Changed;
            if (changed != null)
            {
                changed(this);
            }
        }

        /// <summary>
        /// True inside OnServiceChanged when any of the given services is one that changed.
        /// </summary>
        protected bool HasChanged(params object[] services)
        {
            if (services == null)
            {
                return false;
            }

            foreach (var service in services)
            {
                if (service != null && (allChanged || ReferenceEquals(service, changedDependency)))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool IsChanging(object service)
        {
            return HasChanged(service);
        }

        /// <summary>
        /// Finds the service now and assigns it; the routine finishes when the service has finished
        /// its own initialisation. A missing service is logged and the routine never finishes.
        /// </summary>
        protected IEnumerable GetService<T>(out T service, string serviceName = null)
        {
            var found = FindService(typeof(T), serviceName);
            if (found == null)
            {
                service = default(T);
                LogNotFound(typeof(T), serviceName);
                return WaitForever();
            }

            service = (T)(object)found;
            AddDependency(found);
            return WaitForInitialization(found);
        }

        /// <summary>
        /// Waits until a T exists and has finished its initialisation.
        /// </summary>
        protected IEnumerable GetService<T>()
        {
            return WaitForService<T>();
        }

        /// <summary>
        /// Like GetService, but a missing service leaves null and finishes at once.
        /// </summary>
        protected IEnumerable TryGetService<T>(out T service, string serviceName = null)
        {
            var found = FindService(typeof(T), serviceName);
            if (found == null)
            {
                service = default(T);
                return new object[0];
            }

            service = (T)(object)found;
            AddDependency(found);
            return WaitForInitialization(found);
        }

        /// <summary>
        /// Waits until a T exists and has finished its initialisation, without keeping it.
        /// </summary>
        protected IEnumerable WaitForService<T>(string serviceName = null)
        {
            var found = FindService(typeof(T), serviceName);
            if (found == null)
            {
                LogNotFound(typeof(T), serviceName);
            }
            return WaitForService(typeof(T), serviceName, found);
        }

        /// <summary>
        /// Runs the routines side by side until every one has finished.
        /// </summary>
        public static IEnumerable WaitAll(params IEnumerable[] routines)
        {
            var running = new List<IEnumerator>();
            if (routines != null)
            {
                foreach (var routine in routines)
                {
                    if (routine != null)
                    {
                        running.Add(Flatten(routine));
                    }
                }
            }

            while (running.Count > 0)
            {
                bool hasInstruction = false;
                object instruction = null;
                for (int i = 0; i < running.Count; i++)
                {
                    if (!running[i].MoveNext())
                    {
                        running.RemoveAt(i);
                        i--;
                    }
                    else if (running[i].Current != waitForInitialization && !hasInstruction)
                    {
                        hasInstruction = true;
                        instruction = running[i].Current;
                    }
                }

                if (running.Count == 0)
                {
                    yield break;
                }
                // A frame wait goes first: every routine is polled again after it.
                yield return hasInstruction ? instruction : waitForInitialization;
            }
        }

        /// <summary>
        /// Runs the routine on this behaviour's Unity coroutine. It may yield null, Unity yield
        /// instructions, nested IEnumerables and CoroutineEx (waits until that one has finished).
        /// StopAllCoroutines and deactivating the GameObject stop it.
        /// </summary>
        public CoroutineEx StartCoroutine(IEnumerable routine)
        {
            var coroutine = new CoroutineEx(this);
            coroutines.RemoveAll(c => c.isFinished);
            coroutines.Add(coroutine);
            coroutine.Start(Flatten(routine));
            return coroutine;
        }

        public new void StopAllCoroutines()
        {
            SetCoroutinesStopped();
            base.StopAllCoroutines();
        }

        /// <summary>
        /// Marks every CoroutineEx finished; Unity's own coroutines are stopped by the caller or the
        /// engine.
        /// </summary>
        private void SetCoroutinesStopped()
        {
            foreach (var coroutine in coroutines)
            {
                coroutine.SetStopped();
            }
            coroutines.Clear();
        }

        /// <summary>
        /// Starts AwakeEx and drives it as far as it can go. Called from Awake, or by Initializer
        /// when its lock is released.
        /// </summary>
        internal void BeginInitialization()
        {
            if (isDestroyed || isInitialized || initialization != null)
            {
                return;
            }

            IEnumerable routine;
            try
            {
                routine = AwakeEx();
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
                return;
            }

            initialization = Flatten(routine);
            Step();
        }

        private void Step()
        {
            if (isStepping || isDestroyed || initialization == null)
            {
                return;
            }

            SetParked(false);
            isStepping = true;
            bool isRunning;
            object instruction = null;
            try
            {
                isRunning = initialization.MoveNext();
                if (isRunning)
                {
                    instruction = initialization.Current;
                }
            }
            catch (Exception e)
            {
                isStepping = false;
                initialization = null;
                Debug.LogException(e, this);
                return;
            }
            isStepping = false;

            if (isDestroyed)
            {
                return;
            }

            if (!isRunning)
            {
                initialization = null;
                Complete();
            }
            else if (instruction == waitForInitialization)
            {
                SetParked(true);
            }
            else
            {
                // A Unity yield instruction (or null): go on in a later frame.
                base.StartCoroutine(ResumeAfter(instruction));
            }
        }

        private IEnumerator ResumeAfter(object instruction)
        {
            yield return instruction;
            Step();
        }

        private void Complete()
        {
            isInitialized = true;
            foreach (var dependency in dependencies)
            {
                Subscribe(dependency);
            }

            try
            {
                if (enabled && gameObject.activeInHierarchy)
                {
                    EnableEx();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }

            isReady = true;
            pumpAgain = true;
            Pump();
        }

        /// <summary>
        /// Drives the parked routines again until no behaviour finishes any more.
        /// </summary>
        private static void Pump()
        {
            if (isPumping)
            {
                pumpAgain = true;
                return;
            }

            isPumping = true;
            try
            {
                while (pumpAgain)
                {
                    pumpAgain = false;
                    foreach (var behaviour in parked.ToArray())
                    {
                        if (behaviour.isParked)
                        {
                            behaviour.Step();
                        }
                    }
                }
            }
            finally
            {
                isPumping = false;
            }
        }

        private void SetParked(bool value)
        {
            if (isParked == value)
            {
                return;
            }

            isParked = value;
            if (value)
            {
                parked.Add(this);
            }
            else
            {
                parked.Remove(this);
            }
        }

        private void EnableEx()
        {
            if (isEnabledEx || isDestroyed)
            {
                return;
            }

            isEnabledEx = true;
            OnEnableEx();
            if (!isEnabledEx || isDestroyed)
            {
                return;
            }

            // Deactivated inside OnEnableEx before Unity sent OnEnable: Unity sends no OnDisable then.
            if (!enabled || !gameObject.activeInHierarchy)
            {
                isEnabledEx = false;
                OnDisableEx();
                return;
            }

            NotifyServiceChanged(null, true);
        }

        private void NotifyServiceChanged(object dependency, bool all)
        {
            var previousDependency = changedDependency;
            var previousAll = allChanged;
            changedDependency = dependency;
            allChanged = all;
            try
            {
                OnServiceChanged();
            }
            finally
            {
                changedDependency = previousDependency;
                allChanged = previousAll;
            }
        }

        private void AddDependency(object dependency)
        {
            foreach (var known in dependencies)
            {
                if (ReferenceEquals(known, dependency))
                {
                    return;
                }
            }

            dependencies.Add(dependency);
            if (isInitialized && !isDestroyed)
            {
                Subscribe(dependency);
            }
        }

        private void Subscribe(object dependency)
        {
            var observable = dependency as IDependencyObject;
            if (observable == null)
            {
                return;
            }

            Action<IDependencyObject> handler = delegate
            {
                if (isEnabledEx && !isDestroyed)
                {
                    NotifyServiceChanged(dependency, false);
                }
            };
            observable.Changed += handler;
            subscriptions.Add(new KeyValuePair<IDependencyObject, Action<IDependencyObject>>(observable, handler));
        }

        private static bool IsInitialized(object service)
        {
            var behaviour = service as InitializationBehaviour;
            return behaviour == null || behaviour.isReady;
        }

        private static IEnumerable WaitForInitialization(object service)
        {
            while (!IsInitialized(service))
            {
                yield return waitForInitialization;
            }
        }

        private static IEnumerable WaitForever()
        {
            while (true)
            {
                yield return waitForInitialization;
            }
        }

        private IEnumerable WaitForService(Type type, string serviceName, Component found)
        {
            while (found == null)
            {
                yield return waitForInitialization;
                found = FindService(type, serviceName);
            }

            while (!IsInitialized(found))
            {
                yield return waitForInitialization;
            }
        }

        private void LogNotFound(Type type, string serviceName)
        {
            string named = string.IsNullOrEmpty(serviceName) ? string.Empty : " named \"" + serviceName + "\"";
            Debug.LogError("Service " + type + named + " not found for " + GetType() + " on \"" + name + "\"", this);
        }

        /// <summary>
        /// Flattens nested IEnumerables into one sequence of the values they yield.
        /// </summary>
        private static IEnumerator Flatten(IEnumerable routine)
        {
            var stack = new Stack<IEnumerator>();
            if (routine != null)
            {
                stack.Push(routine.GetEnumerator());
            }

            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }

                var current = top.Current;
                var nested = current as IEnumerable;
                if (nested != null && !(current is string))
                {
                    stack.Push(nested.GetEnumerator());
                }
                else
                {
                    yield return current;
                }
            }
        }

        /// <summary>
        /// The caller's GameObject and its parents first (nearest wins), then the hierarchies
        /// carrying a HierarchyServicesProvider: those above the caller, the registered ones, then
        /// active ones that have not woken yet.
        /// </summary>
        private Component FindService(Type type, string serviceName)
        {
            var providers = new List<HierarchyServicesProvider>();
            for (var t = transform; t != null; t = t.parent)
            {
                var found = FindOn(t.gameObject, type, serviceName);
                if (found != null)
                {
                    return found;
                }

                var provider = t.GetComponent<HierarchyServicesProvider>();
                if (provider != null)
                {
                    providers.Add(provider);
                }
            }

            foreach (var provider in HierarchyServicesProvider.registered)
            {
                if (!providers.Contains(provider))
                {
                    providers.Add(provider);
                }
            }

            foreach (var provider in providers)
            {
                var found = FindBelow(provider.transform, type, serviceName);
                if (found != null)
                {
                    return found;
                }
            }

            foreach (var provider in FindObjectsOfType<HierarchyServicesProvider>())
            {
                if (!providers.Contains(provider))
                {
                    var found = FindBelow(provider.transform, type, serviceName);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private Component FindBelow(Transform root, Type type, string serviceName)
        {
            var found = FindOn(root.gameObject, type, serviceName);
            for (int i = 0; found == null && i < root.childCount; i++)
            {
                found = FindBelow(root.GetChild(i), type, serviceName);
            }
            return found;
        }

        private Component FindOn(GameObject gameObject, Type type, string serviceName)
        {
            foreach (var component in gameObject.GetComponents<Component>())
            {
                if (component != null && !ReferenceEquals(component, this) && type.IsInstanceOfType(component)
                    && HasServiceName(component, serviceName))
                {
                    return component;
                }
            }
            return null;
        }

        private static bool HasServiceName(Component component, string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                return true;
            }

            var named = component as IServiceName;
            string injectName = named != null ? named.InjectName : null;
            return (string.IsNullOrEmpty(injectName) ? component.gameObject.name : injectName) == serviceName;
        }
    }
}
