/*
 * Static float easing curves, Bezier and Catmull-Rom splines, and an HSV-to-RGB converter for
 * Unity types. Each easing function maps progress t from `from` toward `to`, and most of them
 * reach `from` at t=0 and `to` at t=1. Tween and its vector, colour and quaternion variants pick a
 * curve by casting an FTWEENTYPE to an index into a private delegate table, then apply that curve
 * to each component separately. The back curves read the shared mutable BACK_STRENGTH field, so
 * changing it alters every later back-eased call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//========================================================
// Math support class
//--------------------------------------------------------
namespace CynoLor
{
	public static class FMath
	{
		/// <summary>
		/// Mathf.Lerp clamps t to [0,1], while every other function here extrapolates when t falls
		/// outside that range.
		/// </summary>
		public static float Lerp( float from, float to, float t )
		{
			return Mathf.Lerp( from, to, t );
		}
		
		/// <summary>
		/// The offset grows as t squared; for example, 0 to 10 at t=0.5 gives 2.5.
		/// </summary>
		public static float EaseInQuad ( float from, float to, float t )
		{
			return ( to - from ) * t * t + from;
		}
		
		/// <summary>
		/// Equals from + d*t*(2-t), where d = to-from; for example, 0 to 10 at t=0.5 gives 7.5.
		/// </summary>
		public static float EaseOutQuad ( float from, float to, float t )
		{
			return -( to - from ) * t * ( t - 2f ) + from;
		}
		
		public static float EaseInOutQuad ( float from, float to, float t )
		{
			// Doubling t splits the range: the first half eases in over half the distance and the
			// second half eases out over the rest. For 0 to 10, t=0.25 becomes 0.5 and gives 1.25;
			// t=0.75 becomes 1.5, then 0.5 after the decrement, and gives 8.75.
			t *= 2f;
			if( t < 1f )
			{
				return ( to - from ) * 0.5f * t * t + from;
			}
			t--;
			return -( to - from ) * 0.5f * ( t * ( t - 2f ) - 1f ) + from;
		}
		
		public static float EaseInQubic ( float from, float to, float t )
		{
			return ( to - from ) * t * t * t + from;
		}
		
		public static float EaseOutQubic ( float from, float to, float t )
		{
			// Shifting t into [-1,0] makes t^3+1 rise from 0 to 1 with a flat end; t=0.5 gives
			// 0.875 of the distance.
			t--;
			return ( to - from ) * ( t * t * t + 1f ) + from;
		}
		
		public static float EaseInOutQubic ( float from, float to, float t )
		{
			t *= 2f;
			if( t < 1f )
			{
				return ( to - from ) * 0.5f * t * t * t + from;
			}
			// Subtracting 2 moves the second half into [-1,0], so t^3+2 runs from 1 to 2 and the
			// halved result covers the upper half of the distance.
			t -= 2f;
			return ( to - from ) * 0.5f * ( t * t * t + 2f ) + from;
		}
		
		public static float EaseInQuartic ( float from, float to, float t )
		{
			return ( to - from ) * t * t * t * t + from;
		}
		
		public static float EaseOutQuartic ( float from, float to, float t )
		{
			// After the shift, t^4-1 runs from 0 to -1, because the even power stays positive; the
			// leading minus turns that into 0 to 1.
			t--;
			return -( to - from ) * ( t * t * t * t - 1f ) + from;
		}
		
		public static float EaseInOutQuartic ( float from, float to, float t )
		{
			t *= 2f;
			if( t < 1f )
			{
				return ( to - from ) * 0.5f * t * t * t * t + from;
			}
			// Here t^4-2 runs from -1 to -2, and the leading minus turns it into the upper half of
			// the distance.
			t -= 2f;
			return -( to - from ) * 0.5f * ( t * t * t * t - 2f ) + from;
		}
		
		public static float EaseInQuintic ( float from, float to, float t )
		{
			return ( to-from ) * t * t * t * t * t + from;
		}
		
		public static float EaseOutQuintic ( float from, float to, float t )
		{
			t--;
			return ( to - from ) * ( t * t * t * t * t + 1f ) + from;
		}
		
		public static float EaseInOutQuintic ( float from, float to, float t )
		{
			t *= 2f;
			if( t < 1f )
			{
				return ( to - from ) * 0.5f * t * t * t * t * t + from;
			}
			t -= 2f;
			return ( to - from ) * 0.5f * ( t * t * t * t * t + 2f ) + from;
		}
		
		public static float Sin ( float from, float to, float t) 
		{
			// Maps t onto -π/2..π/2 so the sine runs from -1 to 1, then 0.5x+0.5 rescales it to
			// 0..1, giving a smooth start and end.
			return ( to - from ) * ( 0.5f * Mathf.Sin( -Mathf.PI / 2 + Mathf.PI * t ) + 0.5f ) + from;
		}
		
		public static float SinIn ( float from, float to, float t )
		{
			// The sine over -π/2..0, plus 1, rises from 0 to 1 slowly at first.
			return ( to - from ) * ( 1f + Mathf.Sin( -PI_2 + PI_2 * t ) ) + from;
		}
		
		public static float SinOut ( float from, float to, float t )
		{
			return ( to - from ) * Mathf.Sin( PI_2 * t ) + from;
		}
		
		public static float SinPingPong ( float from, float to, float t ) 
		{
			// A half sine wave: it peaks at `to` when t=0.5 and returns to `from` at t=1, so it is
			// not a one-way ease.
			return ( to - from ) * Mathf.Sin( Mathf.PI * t ) + from;
		}
		
		public static float EaseInBack ( float from, float to, float t ) 
		{
			// With the default strength s, the factor (s+1)t - s is negative below t = s/(s+1) ≈
			// 0.63, so the value first moves backward past `from`; at t=0.5 it is about -0.088 of
			// the distance.
			return ( to - from ) * t * t * ( ( BACK_STRENGTH + 1f ) * t - BACK_STRENGTH ) + from;
		}
		
		public static float EaseOutBack ( float from, float to, float t ) 
		{
			// After the decrement, t lies in [-1,0], so the curve overshoots `to` before settling
			// on it.
			t--;
			return ( to - from ) * ( t * t * ( ( BACK_STRENGTH + 1f ) * t + BACK_STRENGTH ) + 1f ) + from;
		}
		
		public static float EaseInOutBack ( float from, float to, float t ) {
			// Each half uses the shared strength times 1.525, which is about 2.595 with the
			// default.
			float strength = BACK_STRENGTH * 1.525f;
			t *= 2f;
			if( t < 1f )
			{
				return ( to - from ) * 0.5f * t * t * ( ( strength + 1f ) * t - strength ) + from;
			}
			t -= 2f;
			return ( to - from ) * 0.5f * ( t * t * ( ( strength + 1f ) * t + strength ) + 2f ) + from;
		}
		
		public static float EaseInBounce ( float from, float to, float t )
		{
			// Runs EaseOutBounce backward in time (1 - t) and mirrors its result against `to`.
			return to - EaseOutBounce( 0f, to, 1f - t ) + from;
		}

		public static float EaseOutBounce ( float from, float to, float t ) 
		{
			// Since 2.75^2 = 7.5625, the first parabola reaches exactly 1 at t = 1/2.75 ≈ 0.364.
			// Each later branch shifts t to the centre of its interval and adds a base of 0.75,
			// 0.9375 or 0.984375 so the pieces join at 1; for example, at t = 2/2.75 the shifted t
			// is 0.5/2.75, and 7.5625*(0.5/2.75)^2 + 0.75 = 1. Results are multiplied by `to` and
			// then offset by `from`.
			float strength = 1f / 2.75f;
			if( t < strength )
			{
				return to * ( 7.5625f * t * t ) + from;
			}
			else if( t < 2f * strength )
			{
				return to * ( 7.5625f * ( t -= 1.5f * strength ) * t + 0.75f ) + from;
			}
			else if( t < 2.5f * strength )
			{
				return to * ( 7.5625f * ( t -= 2.25f * strength ) * t + 0.9375f ) + from;
			}
			return to * ( 7.5625f * ( t -= 2.625f * strength ) * t + 0.984375f ) + from;
		}
		
		public static float EaseInOutBounce ( float from, float to, float t )
		{
			// The first half plays the in-bounce at double speed over half the height. The second
			// half plays the out-bounce and adds to*0.5, so it starts where the first half ended.
			if( t < 0.5f )
			{
				return EaseInBounce( 0f, to, t * 2f ) * 0.5f + from;
			}
			return EaseOutBounce( 0f, to, t * 2f - 1f ) * 0.5f + to * 0.5f + from;
		}
		
		//==========================================================
		// ease tween
		//----------------------------------------------------------
		// max BACK_STRENGTH
		public static float BACK_STRENGTH = BACK_STRENGTH_DEFAULT;
		/// <summary>
		/// BACK_STRENGTH is a public static field initialised from this constant; assigning
		/// BACK_STRENGTH_DEFAULT back to it restores the default overshoot.
		/// </summary>
		public const float BACK_STRENGTH_DEFAULT = 1.70158f; 

		/// <summary>
		/// The shared signature of every easing function, which lets them sit in one array.
		/// </summary>
		delegate float OnTweenCallback( float from, float to, float t );
		/// <summary>
		/// Order matters: Tween indexes this array with (int)FTWEENTYPE, so the enum values must
		/// line up with these 19 entries. The bounce curves and SinPingPong are not listed and are
		/// reachable only by direct call.
		/// </summary>
		private static readonly OnTweenCallback[] tweenCallbacks = new OnTweenCallback[] {
			Lerp,
			
			EaseInQuad,
			EaseOutQuad,
			EaseInOutQuad,
			
			EaseInQubic,
			EaseOutQubic,
			EaseInOutQubic,
			
			EaseInQuartic,
			EaseOutQuartic,
			EaseInOutQuartic,
			
			EaseInQuintic,
			EaseOutQuintic,
			EaseInOutQuintic,
			
			EaseInBack,
			EaseOutBack,
			EaseInOutBack,
			
			Sin,
			SinIn,
			SinOut,
		};
		
		public static float Tween( FTWEENTYPE tween, float from, float to, float t )
		{
			// A negative value, or one of 19 or more, throws IndexOutOfRangeException.
			return tweenCallbacks[ (int)tween ].Invoke( from, to, t );
		}
		
		public static Vector2 TweenVec2( FTWEENTYPE tween, Vector2 from, Vector2 to, float t )
		{
			// Each axis is eased independently with the same curve and t.
			Vector2 val;
			val.x = tweenCallbacks[ (int)tween ].Invoke( from.x, to.x, t );
			val.y = tweenCallbacks[ (int)tween ].Invoke( from.y, to.y, t );
			
			return val;
		}
		
		public static Vector3 TweenVec3( FTWEENTYPE tween, Vector3 from, Vector3 to, float t )
		{
			Vector3 val;
			val.x = tweenCallbacks[ (int)tween ].Invoke( from.x, to.x, t );
			val.y = tweenCallbacks[ (int)tween ].Invoke( from.y, to.y, t );
			val.z = tweenCallbacks[ (int)tween ].Invoke( from.z, to.z, t );
			
			return val;
		}
		
		public static Color TweenColor( FTWEENTYPE tween, Color from, Color to, float t )
		{
			Color val;
			val.r = tweenCallbacks[ (int)tween ].Invoke( from.r, to.r, t );
			val.g = tweenCallbacks[ (int)tween ].Invoke( from.g, to.g, t );
			val.b = tweenCallbacks[ (int)tween ].Invoke( from.b, to.b, t );
			val.a = tweenCallbacks[ (int)tween ].Invoke( from.a, to.a, t );
			
			return val;
		}
		
		public static Quaternion TweenQuat( FTWEENTYPE tween, Quaternion from, Quaternion to, float t )
		{
			// Components are eased one by one, and the result is not normalised here.
			Quaternion val;
			val.x = tweenCallbacks[ (int)tween ].Invoke( from.x, to.x, t );
			val.y = tweenCallbacks[ (int)tween ].Invoke( from.y, to.y, t );
			val.z = tweenCallbacks[ (int)tween ].Invoke( from.z, to.z, t );
			val.w = tweenCallbacks[ (int)tween ].Invoke( from.w, to.w, t );
			
			return val;
		}

		public static Vector2 Bezier(Vector2 from, Vector2 to, Vector2 ctrl, float t)
		{
			// The quadratic Bezier weights (1-t)^2, 2t(1-t) and t^2 sum to 1; at t=0.5 they are
			// 0.25, 0.5 and 0.25.
			return (1 - t) * (1 - t) * from + 2f * t * (1 - t) * ctrl + t * t * to;
		}

		public static Vector3 Bezier(Vector3 from, Vector3 to, Vector3 ctrl, float t)
		{
			return (1 - t) * (1 - t) * from + 2f * t * (1 - t) * ctrl + t * t * to;
		}

		public static Vector3 Bezier(Vector3 from, Vector3 to, Vector3 c1, Vector3 c2, float t)
		{
			// These are the cubic Bernstein weights, with rr holding r cubed; at t=0.5 they are
			// 0.125, 0.375, 0.375 and 0.125.
			float r = 1f - t;
			float rr = r * r * r;
			float rrt = r * r * t * 3.0f;
			float rtt = r * t * t * 3.0f;
			float ttt = t * t * t;
			
			return (rr * from + rrt * c1 + rtt * c2 + ttt * to);
		}

		public static void InitCatmullNodes( List<Vector3> nodes )
		{
			int cnt = nodes.Count;
			// Overwrites the first and last entries as padding so CatmullRom starts at nodes[1]
			// and ends at nodes[cnt-2]; callers must reserve those two slots.
			nodes[0] = nodes[1];
			nodes[cnt-1] = nodes[cnt-2];
			// When the second and second-to-last nodes coincide, the path closes on itself, so the
			// padding takes the neighbours across the seam to join the ends smoothly.
			if( nodes[1] == nodes[cnt-2] )
			{
				nodes[0] = nodes[cnt-3];
				nodes[cnt-1] = nodes[2];
			}
		}
		
		public static Vector3 CatmullRom(List<Vector3> pts, float t)
		{
			int ptsNum = pts.Count;
			// The curve has Count-3 segments, one for each window of four points, and t in [0,1]
			// spans them all, so at least four points are needed.
			int divide = ptsNum - 3;
			// Clamping to divide-1 keeps t=1 on the last segment with f=1. With six points, divide
			// is 3: t=0.5 gives segment 1 with f=0.5 and uses pts[1..4], while t=1 gives segment 2
			// with f=1 and returns pts[4].
			int no = Mathf.Min(Mathf.FloorToInt((float)t * divide), divide - 1);
			float f = t * divide - no;
			
			Vector3 p0 = pts[no];
			Vector3 p1 = pts[no + 1];
			Vector3 p2 = pts[no + 2];
			Vector3 p3 = pts[no + 3];
			
			// At f=0 this returns p1 and at f=1 it returns p2, so the curve passes through every
			// inner point.
			return 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (f * f * f) +  (2f * p0 - 5f * p1 + 4f * p2 - p3) * (f * f) + (-p0 + p2) * f + 2f * p1);
		}
		
		public static Color HSVtoRGB( float h, float s, float v )
		{
			// Wraps the hue into [0,1); for example, 1.25 becomes 0.25 and -0.25 becomes 0.75.
			h -= Mathf.Floor( h );
		
			// Splits the hue wheel into six sectors, where i is the sector and f is the position
			// within it; m, n and u are the low, falling and rising channel values.
			float p = h * 6f;
			int i = (int)p;
			float f = p - i;
			float m = v*( 1f - s );
			float n = v*( 1f - s*f );
			float u = v*( 1f - s*( 1f-f ) );
			
			//color
			Color color;
			color.a = 1.0f;
			
			// Example: h=0.25, s=1, v=1 gives p=1.5, i=1, f=0.5 and the colour (0.5, 1, 0). The
			// default branch covers sector 5 and any larger i.
			switch( i )
			{
			case 0:
				color.r = v;
				color.g = u;
				color.b = m;
				break;
			case 1:
				color.r = n;
				color.g = v;
				color.b = m;
				break;
			case 2:
				color.r = m;
				color.g = v;
				color.b = u;
				break;
			case 3:
				color.r = m;
				color.g = n;
				color.b = v;
				break;
			case 4:
				color.r = u;
				color.g = m;
				color.b = v;
				break;
			default:
				color.r = v;
				color.g = m;
				color.b = n;
				break;
			}
			return color;
		}

		/// <summary>
		/// These are 2π, π and π/2 as floats; PI_2 feeds SinIn and SinOut.
		/// </summary>
		public const float TWO_PI = 6.2831855F;
		public const float PI = 3.1415927F;
		public const float PI_2 = 1.5707964F;
	}
}
