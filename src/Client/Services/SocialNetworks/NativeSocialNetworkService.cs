/*
 * Signs the user in through the static PS.Auth API and reports the outcome through OnUserSigned or
 * OnSignedError. If Auth is not initialized yet, SignIn waits for its OnInitialized event while a
 * coroutine on the async processor counts down the configured timeout. _isWaitingTimeout and
 * stopping the coroutine keep a finished wait from also raising the timeout error. A failed
 * sign-in sets a persistent cancel flag in local storage, and the next SignIn clears it.
 */
using System;
using System.Collections;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Client.Signals.SocialNetworks;
using PS.Auth;
using UnityEngine;

namespace Aftermath.Client.Services.SocialNetworks
{
    public sealed class NativeSocialNetworkService : INativeSocialNetworkService
    {
        private LocalUser _currentUser;

        private const string LocalStorageCancelLogin = "nativeSocialNetworkLoginCancel";

        private readonly IAsyncProcessor    _asyncProcessor;
        private readonly float              _waitTimeout;
        private readonly IStorageService    _storage;
        private readonly ISocialNetworkSingInErrorAction    _singInErrorAction;
        /// <summary>
        /// Set only while SignIn waits for Auth to initialize; the timeout coroutine raises an
        /// error only if it is still set.
        /// </summary>
        private bool                        _isWaitingTimeout;
        private Coroutine                   _coroutine;
        
        public NativeSocialNetworkService(IAsyncProcessor asyncProcessor,
                                          float waitTimeout,
                                          IStorageService storage,
                                          ISocialNetworkSingInErrorAction singInErrorAction)
        {
            _asyncProcessor = asyncProcessor;
            _waitTimeout = waitTimeout;
            _storage = storage;
            _singInErrorAction = singInErrorAction;
        }

        
        public event Action<LocalUser> OnUserSigned;
        public event Action OnSignedError;

        public LocalUser CurrentUser
        {
            get
            {
                return _currentUser;
            }
        }
        public bool IsSigned
        {
            get { return _currentUser != null; }
        }
        public bool IsCanceledLogin
        {
            get
            {
                return _storage.GetInt(LocalStorageCancelLogin) > 0;
            }

            // Stored as 1 or 0 and flushed on every assignment.
            set
            {
                var number = value ? 1 : 0;
                _storage.SetInt(LocalStorageCancelLogin, number);
                _storage.Flush();
            }
        }

        /// <summary>
        /// Clears the previous user and the cancel flag before trying again.
        /// </summary>
        public void SignIn()
        {
            IsCanceledLogin = false;            
            _currentUser = null;
            if (Auth.IsInitialized)
            {
                CheckSigned();
            }
            else
            {
                Auth.OnInitialized += OnAuthInitialized;
                _isWaitingTimeout = true;
                _coroutine = _asyncProcessor.StartCoroutine(WaitTimeoutCorutine());
            }
        }
        
        
        private void CheckSigned()
        {
            if (!Auth.IsSignedIn())
            {
                Auth.SignIn(Auth.ScopeDefault, SignInCallback);
            }
            else
            {
                OnSigned(Auth.CurrentUser);
            }
        }

        /// <summary>
        /// Any exception counts as a cancel. The flag is stored and the exception goes to the error
        /// action, while subscribers get OnSignedError without details.
        /// </summary>
        private void SignInCallback(LocalUser localUser, Exception exception)
        {
            if (exception != null)
            {
                IsCanceledLogin = true;
                _singInErrorAction.Dispatch(exception);
                OnSignedError?.SafeInvoke();
            }
            else
            {
                OnSigned(localUser);
            }
        }

        /// <summary>
        /// Unsubscribes and stops the timeout before checking, so a late timeout cannot report an
        /// error after initialization.
        /// </summary>
        private void OnAuthInitialized(LocalUser user)
        {
            Auth.OnInitialized -= OnAuthInitialized;
            _isWaitingTimeout = false;
            if (_coroutine != null)
            {
                _asyncProcessor.StopCoroutine(_coroutine);
                _coroutine = null;
            }
            CheckSigned();
        }

        private void OnSigned(LocalUser user)
        {
            // Also reached on the already-signed-in path, where no coroutine exists; the null
            // check covers that case.
            _isWaitingTimeout = false;
            if (_coroutine != null)
            {
                _asyncProcessor.StopCoroutine(_coroutine);
                _coroutine = null;
            }

            _currentUser = user;
            OnUserSigned?.SafeInvoke(user);
        }
        
        /// <summary>
        /// With a 10 s timeout: if Auth initializes at 4 s, the coroutine is stopped. Otherwise
        /// OnSignedError fires at 10 s, and a later OnInitialized still goes on to sign in because
        /// that subscription remains.
        /// </summary>
        private IEnumerator WaitTimeoutCorutine()
        {
            yield return new WaitForSeconds(_waitTimeout);
            if (_isWaitingTimeout)
            {
                _isWaitingTimeout = false;
                OnSignedError?.SafeInvoke();
            }
        }
    }
}
