/*
 * Contract for objects that hold a uint Key and restyle themselves from a ThemeConfig.
 */
using SQLite3TableDataTmp;
using UnityEngine;

public interface ITheme
{
    uint Key { get; set; }
    void UpdateTheme(ThemeConfig InTheme);
}
