/*
 * Provides static 2D geometry helpers over POINT, LINESEG and LINE values. Most results rest on
 * multiply (the cross product around a pivot) and dotmultiply, which give orientation, projection
 * and distance. Lines are held as a·x + b·y + c = 0 by makeline, and segment intersection first
 * intersects the two lines, then checks the point with online. EP is the shared tolerance for
 * coincidence and parallel tests.
 */
using System;

namespace BelvoRia
{
	/// <summary>
	/// 计算几何基类，包括各类计算
	/// </summary>
	public class GeometryBase
	{
		public GeometryBase()
		{
		}
		//常量	
		public static double INF=1E200;  
		/// <summary>
		/// Tolerance used by equal_point, online, alpha and lineintersect; slope uses a tighter
		/// 1e-20 instead.
		/// </summary>
		public static double EP=1E-10; 
		public static int MAXV=300;    
		public static double PI=3.14159265;

		//计算两点距离，参数的类型为定义的结构
		public static double dist(POINT p1, POINT p2) {
			return System.Math.Sqrt( (p1.x-p2.x)*(p1.x-p2.x) + 
				( p1.y-p2.y)*(p1.y-p2.y) );  
		}

		//判断两点是否重合
		public static bool equal_point(POINT p1, POINT p2) {
			return System.Math.Abs(p1.x-p2.x) < EP && System.Math.Abs(p1.y-p2.y) < EP;
		}

		//叉积
		public static double multiply(POINT  sp, POINT ep, POINT op) {
			// Cross product of (sp−op) and (ep−op): positive when ep lies counter-clockwise of sp
			// around op (y up). For op (0,0), sp (1,0) and ep (0,1) it is 1.
			return((sp.x - op.x) * (ep.y - op.y) - (ep.x - op.x) * (sp.y - op.y));
		}

		//点积
		public static double dotmultiply(POINT p1, POINT p2, POINT p0) {
			return ((p1.x - p0.x) * (p2.x - p0.x) + (p1.y - p0.y) * (p2.y - p0.y));
		}

		//点是否在线段上
		public static bool online(LINESEG l, POINT p) {
			// Collinearity: p lies within EP of the line (the cross product over the segment's
			// length), as a computed point (an intersection) is rounded. After that, each product
			// is <= 0 (within EP) only when p lies between the endpoints on that axis, endpoints
			// included.
			return System.Math.Abs(multiply(l.e, p, l.s)) <= EP * dist(l.s, l.e) && 
				( ( p.x - l.s.x ) * (p.x - l.e.x) < EP && ( p.y - l.s.y ) * ( p.y - l.e.y ) < EP );
		}

		//d点绕o点顺时针旋转alpha后的点
		public static POINT rotate(POINT o, double alpha, POINT p) {
			POINT tp;
			p.x -=o.x;
			p.y -=o.y;
			// Standard rotation matrix about o: with o at the origin, p (1,0) and alpha π/2 the
			// result is (0,1).
			tp.x = p.x*System.Math.Cos(alpha) - p.y*System.Math.Sin(alpha) + o.x;
			tp.y = p.y*System.Math.Cos(alpha) + p.x*System.Math.Sin(alpha) + o.y;
			return tp;
		}

		//求夹角s-o-e(-pi -- pi)
		public static double angle(POINT o, POINT s, POINT e) {
			double cosfi, fi, nx, ny;
			double dsx = s.x - o.x;
			double dsy = s.y - o.y;
			double dex = e.x - o.x;
			double dey = e.y - o.y;
			nx = dsx * dex + dsy * dey;
			ny = (dsx * dsx + dsy * dsy) * (dex * dex + dey * dey);
			// If s or e coincides with o, ny is 0 and the result is NaN.
			cosfi = nx / System.Math.Sqrt(ny);
			if(cosfi >= 1.0) return 0;
			if(cosfi <= -1.0) return -3.1415926;
			fi = System.Math.Acos(cosfi);
			// For o (0,0), s (1,0) and e (0,1), fi = π/2 and the cross term is 1, so +π/2 is
			// returned.
			if(dsx * dey - dsy * dex > 0) return fi;      // 说明矢量os 在矢量 oe的顺时针方向
			return -fi;
		}

		//点到线段垂点的距离
		//relation p在线段上投影的相对位置，0在s，1在e，0--1在s--e之问；
		public static double relation(POINT p, LINESEG l) {
			LINESEG l1;
			l1.s = l.s;
			l1.e = p;
			// Projection ratio (p−s)·(e−s)/|e−s|². For s (0,0), e (2,0) and p (1,5) it is 2/4 =
			// 0.5; a zero-length segment divides by zero.
			return dotmultiply(l1.e,l.e,l.s) / (dist(l.s,l.e)*dist(l.s,l.e));
		}
		//p到线段的垂足点m
		public static POINT perpendicular(POINT p, LINESEG l) {
			double r = relation(p,l);
			POINT t;
			t.x=l.s.x + r * (l.e.x - l.s.x);
			t.y=l.s.y + r * (l.e.y - l.s.y);
			return t;
		}
		//点到槔段的距离 p在线段上并带回距离
		public static double ptolinesegdist(POINT p, LINESEG l, ref POINT np) {
			double r = relation(p,l);
			// Outside 0..1 the nearest point is clamped to the nearer endpoint.
			if(r < 0) {
				np = l.s;
				return dist(p,l.s);
			}	
			if (r > 1) {
				np = l.e;
				return dist(p,l.e);
			}	
			np=perpendicular(p,l);
			return dist(p,np);
		}
		//点到直线的距离
		public static double ptoldist(POINT p, LINESEG l) {
			// Distance to the infinite line through the segment, not clamped to its ends.
			return System.Math.Abs(multiply(p, l.e, l.s)) / dist(l.s, l.e);
		}
		//点到多边形距离
		public static double ptopointset(int vcount, POINT [] pointset, POINT p, ref POINT q) {
			int i;
			double td = INF;
			double td1;
			LINESEG l;
			POINT p1 = new POINT(0,0);
			POINT td2 = new POINT(0,0);
			// Tests only the vcount−1 edges between consecutive points; no edge from the last
			// point back to the first is checked. With fewer than two points INF is returned and q
			// is (0,0).
			for(i = 0; i < vcount - 1; ++ i) {
				l.s = pointset [i];
				l.e = pointset [i + 1];
				td1 = ptolinesegdist (p, l, ref p1);
				if (td1 < td) {
					td = td1;
					td2 = p1;
				}
			}
			q=td2;
			return td;
		}

		/// <summary>
		/// 判断球（外心和半径）是否在多边行内
		/// </summary>
		/// <param name="vcount">顶点个数</param>
		/// <param name="center">外心</param>
		/// <param name="radius">半径</param>
		/// <param name="polygon">点集</param>
		/// <returns></returns>
		public static bool CircleInsidePolygon(int vcount,POINT center,double radius,POINT[] polygon)
		{            
			POINT q;
			q.x=0; q.y= 0;
			double	dist;
			 
			// Inside when every edge is at least radius away from the centre (taken to lie inside).
			dist = ptopointset(vcount, polygon, center, ref q); 
			// A distance equal to radius within EP counts as inside, so distance 2 and radius 2
			// return true.
			if( dist > radius || System.Math.Abs(dist-radius) < EP) 
				return true; 
			else
				return false;
		}

		//求出夹角余弦 角l1-0-l2 的余弦
		public static double cosine(LINESEG l1, LINESEG l2) {
			return ((l1.e.x - l1.s.x) * (l2.e.x - l2.s.x) + (l1.e.y - l1.s.y) * (l2.e.y - l2.s.y)) /
				 (dist(l1.e, l1.s) * dist(l2.e, l2.s));
		}

		//求线段之间的夹角
		public static double lsangle(LINESEG l1, LINESEG l2) {
			POINT o;
			o.x=o.y=0;
			POINT s;
			s.x=l1.e.x-l1.s.x;
			s.y=l1.e.y-l1.s.y;
			POINT e;
			e.x=l2.e.x-l2.s.x;
			e.y=l2.e.y-l2.s.y;
			// Both direction vectors are moved to the origin so angle gives their signed angle.
			return angle(o,s,e);
		}

		//判断线段直接相交
		public static bool intersect(LINESEG u, LINESEG v) {
			// A bounding-box overlap test rejects distant pairs first; the two cross-product
			// products then check that each segment's endpoints straddle or touch the other's
			// line.
			return ( System.Math.Max( u.s.x,u.e.x)>= System.Math.Min(v.s.x,v.e.x) && 
				System.Math.Max( v.s.x,v.e.x)>= System.Math.Min(u.s.x,u.e.x) && 
				System.Math.Max( u.s.y,u.e.y) >=System.Math.Min(v.s.y,v.e.y) && 
				System.Math.Max( v.s.y,v.e.y) >= System.Math.Min(u.s.y,u.e.y) && 
				multiply(v.s,u.e,u.s) * multiply(u.e,v.e,u.s) >= 0 && 
				multiply(u.s,v.e,v.s) * multiply(v.e,u.e,v.s) >=0); 
		}

		///判断线段相交(严格)
		// s1 e1 和s2 e2 不共线
		public static bool intersect_A(LINESEG u, LINESEG v) {
			// Touching at an endpoint is excluded, so only crossings strictly inside both segments
			// return true.
			return intersect(u,v) && 			 // 在范围内
				! online(u,v.s) && ! online(u,v.e) && ! online(v,u.e) && ! online(v,u.s);
		}

		///判断线段相交 线段之间至少有一个交点
		//无相交跳出
		public static bool intersect_l(LINESEG u, LINESEG v) {
			// Only checks that u's endpoints lie on opposite sides of, or on, the line through v.
			return multiply(u.s, v.e, v.s) * multiply(v.e, u.e, v.s) >= 0;
		}
		//线段所在线函数
		public static LINE makeline(POINT p1, POINT p2) {
			LINE l = new LINE();
			int sign = 1;
			l.a = p2.y - p1.y;
			if(l.a < 0) {
				sign = -1;
				l.a = sign * l.a;
			}
			l.b = sign * (p1.x - p2.x);
			// Sign is chosen so a ≥ 0; both endpoints satisfy a·x + b·y + c = 0.
			l.c = sign * ( p1.y * p2.x - p1.x * p2.y);
			return l;
		}
	
		public static double slope(LINE l) {
			if(System.Math.Abs(l.a) < 1e-20) return 0;
			// Vertical lines report INF, horizontal ones 0.
			if(System.Math.Abs(l.b) < 1e-20) return INF;
			return -(l.a / l.b);
		}
	
		public static double alpha(LINE l) {
			if(System.Math.Abs(l.a) < EP) return 0;
			if(System.Math.Abs(l.b) < EP) return PI / 2;
			double k = slope(l);
			if( k > 0) return System.Math.Atan(k);
			// Maps the slope to an angle in [0, PI): slope −1 gives PI − PI/4.
			return PI + System.Math.Atan(k);
		}
	
		// 对称点 
		public static POINT symmetry(LINE l,POINT p) {
			POINT tmp = new POINT(0,0);
			// Reflection of p across the line; a and b both zero divides by zero.
			tmp.x = ((l.b*l.b-l.a*l.a)*p.x-2*l.a*l.b*p.y-2*l.a*l.c)/(l.a*l.a+l.b*l.b);
			tmp.y = ((l.a*l.a-l.b*l.b)*p.y-2*l.a*l.b*p.x-2*l.b*l.c)/(l.a*l.a+l.b*l.b);
			return tmp;
		}

		///直线交点
		public static bool lineintersect(LINE l1, LINE l2, ref POINT p) {
			double d = l1.a *l2.b-l2.a *l1.b ;
			// Near-parallel lines (determinant within EP) report no intersection and leave p
			// unchanged.
			if(System.Math.Abs(d) < EP) return false;
			p.x = (l2.c * l1.b - l1.c * l2.b) / d;
			p.y = (l2.a * l1.c - l1.a * l2.c) / d;
			return true;
		}
		//***************************************************************************
		//**       Functions on Class
		//**************************************************************************
		//判断交点是否在线段上
		public static bool intersection(LINESEG l1, LINESEG l2, ref POINT inter) {
			LINE ll1, ll2;
			ll1 = makeline(l1.s, l1.e);
			ll2 = makeline(l2.s, l2.e);
			if (lineintersect(ll1, ll2, ref inter))
				return online(l1, inter) && online(l2, inter);
			return false;
		}

	}
}
