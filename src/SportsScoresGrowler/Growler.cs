/*
 * Talks to a Growl server. RegisterGrowl announces the application with its icon and two
 * notification types, MLB and Application Update, and the SendGrowl overloads post notifications
 * under one of those names. The shared growlAppName ties each send to that registration, so
 * RegisterGrowl is expected to run before any send. Each method builds its own GrowlConnector from
 * the server address, password and port stored in SettingsFile, so no connection state is kept
 * between calls and a saved change applies to the next call.
 */
using System;
using Growl.CoreLibrary;
using Growl.Connector;
using System.Windows.Forms;
using SportsScoresGrowler.Properties;

namespace SportsScoresGrowler
{
    class Growler
    {
        public static string growlAppName = "Sports Scores Growler";

        private static GrowlConnector NewGrowlConnector()
        {
            return new GrowlConnector(SettingsFile.settings["GrowlServerPassword"], SettingsFile.settings["GrowlServerAddress"], Convert.ToInt32(SettingsFile.settings["GrowlServerPort"]));
        }

        /// <summary>
        /// Sends a simple Growl Notification
        /// </summary>
        /// <param name="notificationName">This is the name of the notification type:
        /// If the notification is for MLB the notification name is "MLB"
        /// If the notification is for a generall application the notification name is "Application Update"
        /// </param>
        /// <param name="id">The gamecast Id of the event that is coming up.</param>
        /// <param name="title">The title of the Growl notification window</param>
        /// <param name="notificationText">The text of the Growl notification window</param>
        public static void SendGrowl(string notificationName, string id, string title, string notificationText)
        {
            GrowlConnector sendGrowl = NewGrowlConnector();
            Notification notification;

            // notificationName must match a type registered in RegisterGrowl, and the id argument
            // plays no part in the notification.
            notification = new Notification(growlAppName, notificationName, null, title, notificationText);
            sendGrowl.Notify(notification);
        }

        /// <summary>
        /// Sends a Growl Notification with a clickable link that will open web browser.
        /// </summary>
        /// <param name="notificationName">This is the name of the notification type:
        /// If the notification is for MLB the notification name is "MLB"
        /// If the notification is for a generall application the notification name is "Application Update"
        /// </param>
        /// <param name="id">The gamecast Id of the event that is coming up.</param>
        /// <param name="title">The title of the Growl notification window</param>
        /// <param name="notificationText">The text of the Growl notification window</param>
        /// <param name="callbackUrl">The weblink URL</param>
        public static void SendGrowl(string notificationName, string id, string title, string notificationText, Uri callbackUrl)
        {
            GrowlConnector sendGrowl = NewGrowlConnector();
            // The URL string becomes the callback context, which is what makes this notification
            // clickable, unlike the first overload. A null callbackUrl throws here on ToString.
            CallbackContext growlCallbackContext = new CallbackContext(callbackUrl.ToString());
            Notification notification;

            notification = new Notification(growlAppName, notificationName, null, title, notificationText);
            sendGrowl.Notify(notification, growlCallbackContext);
        }

        /// <summary>
        /// Registers the SSG with the Growl Server, as well as the notification types.
        /// </summary>
        public static void RegisterGrowl()
        {
            Growl.Connector.Application growlApplication = new Growl.Connector.Application(growlAppName);
            GrowlConnector registerGrowl = NewGrowlConnector();

            growlApplication.Icon = Resources.Sports_icon;
            //Create Notification types and assign an image
            NotificationType mlbNotification = new NotificationType("MLB", "MLB");
            mlbNotification.Icon = Resources.Baseball;
            NotificationType ssgApplicationUpdateNotification = new NotificationType("Application Update", "Application Update");
            // Application Update reuses the application icon rather than having an image of its
            // own.
            ssgApplicationUpdateNotification.Icon = growlApplication.Icon;

            //Register the notification types with the Growl passing in the notification types created above
            registerGrowl.Register(growlApplication, new NotificationType[] { mlbNotification, ssgApplicationUpdateNotification });
        }
    }
}
