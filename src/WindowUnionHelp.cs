/*
 * Help window opened from the science window; it only runs base initialization.
 */
using UnityEngine;

/// <summary>
/// 自动贡献说明
/// </summary>
public class WindowUnionHelp : NGUI_windowBase {

   public override void init()
   {
      base.init ();
   }
}
