/*
 * Shows stats for the local profiles. OnEnable loads the stored names from dataController and
 * builds a matching array of false network flags. OnGUI draws the title, passes both arrays to the
 * inherited DrawStats and offers a back button to the stats selection menu.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/MyStats")]
public class MenuMyStats : MenuStats
{
    private string[] names;

    private bool[] isAcrossNetwork;

    public Texture backTexture;

    public MenuMyStats()
    {
        
    }

    public virtual void Start()
    {
        // statsFor is also set to 0 on every OnEnable.
        this.statsFor = 0;
    }

    public override void OnGUI()
    {
        base.OnGUI();
        this.menuController.BeginGroup();
        this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
        GUI.Label(MyAnimations.SineInFromTop(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), "My Stats", this.menuData.guiSkin.label);
        this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.customStyles[2].font = this.menuData.textFont[this.menuController.GetResolutionIndex()];
        base.DrawStats(this.names, this.isAcrossNetwork, false);
        if (GUI.Button(MyAnimations.SineInFromLeft(this.genericBack[this.menuController.GetResolutionIndex()], this.animationFrame), this.backTexture, this.menuData.guiSkin.box))
        {
            this.menuController.SetMenu("StatsSelection");
            this.menuController.PlayClick();
        }
        this.menuController.EndGroup();
    }

    public override void OnEnable()
    {
        this.statsFor = 0;
        // When GetNames returns null, isAcrossNetwork is not rebuilt and keeps its last value, which may be
        // null.
        this.names = this.dataController.GetNames();
        // One false flag per name, so DrawStats gets two arrays of equal length and treats every
        // local profile as not networked.
        var flags = new UnityScript.Lang.Array();
        if (this.names != null)
        {
            for (int i = 0; i < this.names.Length; i++)
            {
                flags.Push(false);
            }
            this.isAcrossNetwork = (bool[])flags.ToBuiltin(typeof(bool));
        }
    }

    public override void Main()
    {
    }
}
