/*
 * Extends the base team record with the user's current experience and user id.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class BaseTeamVo2 : BaseTeamVo
{
    public BaseTeamVo2(): base()
    {
    }

    public int currExp;
    public string userId;
}
