// Stands in for the Unity engine, which can't run here: its GUI, which only notes what it would draw,
// and its styles, textures, sounds and collisions.
using System.Collections.Generic;

namespace UnityEngine {
	
	public static class GUI {
		public delegate void WindowFunction (int id);
		
		// What the last frame drew: each label's text, each button as "button NAME X Y W H"
		public static List<string> drawn = new List<string>();
		
		// Where the window being drawn lies; its controls are placed from there
		static Vector2 origin;
		
		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text) {
			origin = new Vector2(clientRect.x, clientRect.y);
			func(id);
			origin = new Vector2(0, 0);
			return clientRect;
		}
		
		// True in the frame a click falls inside it
		public static bool Button (Rect position, string text, GUIStyle style) {
			Rect placed = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
			drawn.Add("button " + style.name + " " + placed.x + " " + placed.y + " " + placed.width + " " + placed.height);
			return Input.click != null && placed.Contains(Input.click.Value);
		}
		
		public static void Label (Rect position, string text, GUIStyle style) {
			drawn.Add(text);
		}
		
		public static void DrawTexture (Rect position, Texture2D image) {
		}
	}
	
	public class GUIStyle {
		public string name;
		public int fontSize;
	}
	
	// A blank placeholder: there is no art
	public class Texture2D : Object {
	}
	
	public class AudioClip : Object {
	}
	
	public class AudioSource : Component {
		public bool loop;
		public float volume;
		public bool mute;
		
		public void PlayOneShot (AudioClip clip) {
			Engine.report("sound " + clip.name);
		}
	}
	
	public class Collision {
	}
	
	public class Collider : Component {
	}
	
	public class AddComponentMenuAttribute : System.Attribute {
		public AddComponentMenuAttribute (string menuName) {
		}
	}
}
