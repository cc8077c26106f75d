/*
 * Serializable settings saved as JSON, where r records which one-time StartGame upgrades have run.
 */
using System;

[Serializable()]
public class SettingsClass
{
public string login;
public string password;
public float camera = -20;
public int sound_off;
public int music_off;
public int blood_off;
public int res=100;
public int help_editor;
public int r;
}
