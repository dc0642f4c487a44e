/*
 * Shows one season's particle effect at a time in the weather window. setSeason enables the
 * emitter that matches a season code and disables the other three. ChangeWeather steps an internal
 * code through 1, 2, 3, 4 and back to 1, applying each step.
 */
using UnityEngine;

public class WindowWeather : NGUI_windowBase {
	
	/// <summary>
	/// Season codes accepted by setSeason: winter 1, summer 2, fall 3, spring 4.
	/// </summary>
	public const int Spring  = 4;
	public const int Summer  = 2;
	public const int Fall    = 3;
	public const int Winter  = 1;

	public ParticleEmitter spring;
	public ParticleEmitter summer;
	public ParticleEmitter fall;
	public ParticleEmitter winter;
	public ParticleEmitter weather;
	
	private int timenum ;
	
	int type=1;
	public override void init ()
	{
		base.init ();	
				
	}
	
	public override void destroy(){
		base.destroy();
		
	}
	
	/// <summary>
	/// An unknown code matches no case and leaves every emitter as it was. The separate weather
	/// emitter is never changed here.
	/// </summary>
	public void setSeason(int Season)
	{
		switch(Season)
		{
			case Spring :
				spring.gameObject.SetActive(true);
				summer.gameObject.SetActive(false);
				fall.gameObject.SetActive(false);
				winter.gameObject.SetActive(false);
				break;
			case Summer :
				summer.gameObject.SetActive(true);
				spring.gameObject.SetActive(false);
				fall.gameObject.SetActive(false);
				winter.gameObject.SetActive(false);
				break;
			case Fall :
				fall.gameObject.SetActive(true);
				summer.gameObject.SetActive(false);
				spring.gameObject.SetActive(false);
				winter.gameObject.SetActive(false);
				break;
			case Winter :
				winter.gameObject.SetActive(true);
				summer.gameObject.SetActive(false);
				fall.gameObject.SetActive(false);
				spring.gameObject.SetActive(false);
				break;
		}
	}
	
	//依次切换季节天气
	private void ChangeWeather ()
	{
		// Starting from type 1, successive calls give summer (2), fall (3), spring (4), then
		// winter (1) again.
		timenum = 0;
	    if (type == 1)
	    {
	        type = 2 ;
	    }else if (type == 2)
	    {
	        type = 3 ;
	    }else if (type == 3)
	    {
	        type = 4 ;
	    }else if (type == 4)
	    {
	        type = 1;
	    }
	    setSeason(type) ;
	}
	
}
