/*
 * An empty front-end screen; all behaviour comes from UIFrontEndScreen.
 */
using GameSparks.Api.Requests;
using UnityEngine;

public class UIScreen_UpdateInfo : UIFrontEndScreen
{
}
