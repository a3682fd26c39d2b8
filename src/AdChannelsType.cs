/*
 * Numbers AdChannelsType explicitly from 1, so no member has value 0 and default(AdChannelsType)
 * matches no named member.
 */
using UnityEngine;
public enum AdChannelsType
{
    VIVO = 1,
    OPPO = 2
}
