/*
 * Routes an incoming response to its handler. The constructor fills a table that maps each
 * response command string to one IAction instance. ExecuteAction looks up the context's
 * ResponseCommand and runs the matching handler with the session context. Each handler instance is
 * created once and reused for every response carrying that command.
 */
using System;
using System.Collections.Generic;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    class ActionController
    {
        /// <summary>
        /// Keys are exact, case-sensitive command strings, and a command without an entry has no
        /// handler.
        /// </summary>
        private Dictionary<String, IAction> _actions;

        public ActionController()
        {
            //Define the actions
            _actions = new Dictionary<string, IAction>();
            _actions["user/authenticate"] = new AuthenticateAction();
            _actions["user/logon"] = new LogOnAction();
            _actions["user/profile"] = new ProfileAction();
            _actions["user/settings"] = new UserSettingsAction();
            _actions["camera/ptz/event"] = new PtzEventAction();
            _actions["camera/ptz/properties"] = new PtzPropertiesAction();
            _actions["recorder/event"] = new RecorderEventAction();
            _actions["request/validation"] = new RequestValidationAction();
            _actions["user/event"] = new UserEventAction();
            _actions["video/stream"] = new VideoStreamingAction();
            _actions["search/activity"] = new ActivitySearchAction();
            _actions["test"] = new TestResponseAction();
        }

        public void ExecuteAction(ActionContext aActionContext, SessionContext aSessionContext)
        {
            // Unknown commands are dropped without notice, and a null ResponseCommand makes
            // ContainsKey throw ArgumentNullException.
            if (_actions.ContainsKey(aActionContext.ResponseCommand))
            {
                IAction action = _actions[aActionContext.ResponseCommand];
                action.Execute(aActionContext, aSessionContext);
            }
        }


    }
}
