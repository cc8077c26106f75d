/*
 * One community level in the server's answer: its name and its author.
 */
using System;

[Serializable]
public class LevPar
{
    public string name;
    public string user;
}
