/*
 * Draws two concentric circles with crosshair lines on a Graphics surface, and marks three 5x5 red
 * square handles: at the center and at the inner and outer circle's rightmost points.
 * SetInitialValues creates the three handle paths, and MoveShape later resets and refills them, so
 * SetInitialValues must run first, once the public fields are set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shape
{
    public class Radius
    {
        public int centerX;
        public int centerY;
        public int innerRadius;
        public int outerRadius;
        /// <summary>
        /// Drawing surface that both public methods draw on; it must be assigned before either is
        /// called.
        /// </summary>
        public Graphics g;
        public GraphicsPath pthOuter;
        public GraphicsPath pthInner;
        public GraphicsPath pthCenter;

        public void SetInitialValues()
        {
            CenteredCircles(g, centerX, centerY, innerRadius, outerRadius, Color.Yellow);
            Pen p = new Pen(Color.Red, 1);
            pthOuter = new GraphicsPath();
            // The handle is centered on (centerX + outerRadius, centerY); with centerX 100 and
            // outerRadius 50, the left edge is (int)147.5 = 147.
            Rectangle rO = new Rectangle((int)(centerX + outerRadius - 2.5), (int)(centerY - 2.5), 5, 5);
            pthOuter.AddRectangle(rO);
            g.DrawPath(p, pthOuter);
            pthInner = new GraphicsPath();
            Rectangle rI = new Rectangle((int)(centerX + innerRadius - 2.5), (int)(centerY - 2.5), 5, 5);
            pthInner.AddRectangle(rI);
            g.DrawPath(p, pthInner);
            pthCenter = new GraphicsPath();
            Rectangle r = new Rectangle((int)(centerX - 2.5), (int)(centerY - 2.5), 5, 5);
            pthCenter.AddRectangle(r);
            g.DrawPath(p, pthCenter);
            p.Dispose();
        }
        public void MoveShape(int outerX, int innerX, int cX, int cY)
        {
            // A zero argument leaves that value unchanged.
            if (outerX != 0)
            {
                // The radii are horizontal distances from the center as it was before cX is
                // applied; outerX 180 with centerX 100 gives 80.
                outerRadius = outerX - centerX;
            }
            if (innerX != 0)
            {
                innerRadius = innerX - centerX;
            }
            if (cX != 0)
            {
                centerX = cX;
            }
            if (cY != 0)
            {
                centerY = cY;
            }
            CenteredCircles(g, centerX, centerY, innerRadius, outerRadius, Color.Yellow);
            Pen p = new Pen(Color.Red, 1);
            Rectangle rO = new Rectangle((int)(centerX + outerRadius - 2.5), (int)(centerY - 2.5), 5, 5);
            // Reset clears the existing path so only the new square is drawn.
            pthOuter.Reset();
            pthOuter.AddRectangle(rO);
            g.DrawPath(p, pthOuter);
            Rectangle rI = new Rectangle((int)(centerX + innerRadius - 2.5), (int)(centerY - 2.5), 5, 5);
            pthInner.Reset();
            pthInner.AddRectangle(rI);
            g.DrawPath(p, pthInner);
            Rectangle r = new Rectangle((int)(centerX - 2.5), (int)(centerY - 2.5), 5, 5);
            pthCenter.Reset();
            pthCenter.AddRectangle(r);
            g.DrawPath(p, pthCenter);
            p.Dispose();
        }
        private void CenteredCircles(Graphics g, int XCenter, int YCenter,
        int iRadius, int oRadius, Color CirclesColor)
        {
            int XInner, YInner, XOuter, YOuter;
            Pen myPen = new Pen(CirclesColor);
            XInner = XCenter - iRadius;
            YInner = YCenter - iRadius;
            XOuter = XCenter - oRadius;
            YOuter = YCenter - oRadius;
            // DrawEllipse takes a bounding box, so its corner is the center minus the radius and
            // its size is twice the radius.
            g.DrawEllipse(myPen, XInner, YInner, 2 * iRadius, 2 * iRadius);
            g.DrawEllipse(myPen, XOuter, YOuter, 2 * oRadius, 2 * oRadius);
            // The crosshair lines span 0 to 400 on each axis, whatever the surface size.
            g.DrawLine(myPen, XCenter, 0, XCenter, 400);
            g.DrawLine(myPen, 0, YCenter, 400, YCenter);
            myPen.Dispose();
        }
    }
}
