/*
 * Event data holding one boolean expanded-or-collapsed flag, set by the constructor when the event
 * is raised and read by handlers.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using IdentityModel;
using IdentityModel.Client;
using Newtonsoft.Json;
using System;
using System.Data.Common;
using System.Net.Http;
using System.Security.Claims;
using CyleVia.PortalApp.Core.ViewModels;
using CyleVia.PortalApp.Core.Models;
using CyleVia.PortalApp.Core.Views;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json.Serialization;

namespace CyleVia.PortalApp.Core.Services
{
    public class ExpandedChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The setter is public, so one handler can change the value that later handlers of the
        /// same raise will see.
        /// </summary>
        public bool IsExpanded { get; set; }

        public ExpandedChangedEventArgs(bool isExpanded)
        {
            IsExpanded = isExpanded;
        }
    }
}
