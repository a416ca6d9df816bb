/*
 * Static delegate fields that other code assigns to be told of connect and disconnect events for
 * the Gs and Bs connections.
 */
using UnityEngine;

public class OnlineEvent {
    public static Utils.VoidDelegate onConnectedGs;
    public static Utils.VoidDelegate onDisconnectedGs;
    public static Utils.VoidDelegate onConnectedBs;
    public static Utils.VoidDelegate onDisconnectedBs;
}
