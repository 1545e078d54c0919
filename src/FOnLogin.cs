/*
 * Logs in through the login controller, registering a success listener bound to receiveObject
 * before sending the request; release removes that listener.
 */
using System;
using UnityEngine;

public static class FOnLogin {
    public class LoginSuccess { }
    public class PlayerInformation {
        public string countryCode;
        public string name;
        public int weaponID;
        public int hatID;
        public int winRate;
        public int winStreak;
    }

    public static void Login(object receiveObject, PlayerInformation info, Action<LoginSuccess> onLoginSuccess, ref Action release) {
        // The OCAction skips onLoginSuccess whenever receiveObject is null.
        var success = new OCAction { obj = receiveObject, action = () => onLoginSuccess(new LoginSuccess()) };

        OnlineCommunicateLoginController.i.onDoneLogin.Add(success);
        OnlineCommunicateLoginController.i.Login(info);

        release = () => OnlineCommunicateLoginController.i.onDoneLogin.Remove(success);
    }
}
