/*
 * Raises ServerToClient messages through a single Notification event.
 */
using System;

namespace Aftermath.Client.Services.Network {
    public interface IProtoNotificationService {
        event Action<ServerToClient> Notification;
    }
}
