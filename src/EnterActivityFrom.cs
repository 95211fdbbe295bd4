/*
 * Serializable enum of activity entry sources with one member, valued 0.
 */
using System;

[Serializable]

public enum EnterActivityFrom
{
    选人界面=0
}
