/*
 * A circular progress indicator whose behaviour depends on a style number set before it loads.
 * Style 0 runs the main animation with the label hidden and ignores percentages. Style 1 stops the
 * main animation, shows the label and animates a fill toward each percentage. Other values run the
 * main animation with the label shown. After each run, the fill storyboard's first keyframe is
 * moved to its last value, so successive percentages animate onward from the previous one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Expression.Shapes;

namespace RalraRia
{
    /// <summary>
    /// CicleBarControl.xaml 的交互逻辑
    /// </summary>
    public partial class CicleBarControl : UserControl
    {
        private int m_style;
        public CicleBarControl()
        {
            InitializeComponent();
            m_style = 0;
        }

        /// <summary>
        /// Must be called before the control's Loaded event, because the choice of animation and
        /// label is made only there.
        /// </summary>
        public void setTypeValue(int value)
        {
            m_style = value;
        }

        public int getValue()
        {
            return m_style;
        }


        #region 方法成员

        /// <summary>
        /// Reads the hex digits as one ARGB integer with alpha in the top byte; for example
        /// #80FF0000 gives A 128, R 255, G 0, B 0, while a six-digit value leaves A at 0.
        /// </summary>
        public Color ToColor(string colorName)
        {
            if (colorName.StartsWith("#"))
            {
                colorName = colorName.Replace("#", string.Empty);
            }

            //ARGB
            int v = int.Parse(colorName, System.Globalization.NumberStyles.HexNumber);
            return new Color()
            {
                A = Convert.ToByte((v >> 24) & 255),
                R = Convert.ToByte((v >> 16) & 255),
                G = Convert.ToByte((v >> 8) & 255),
                B = Convert.ToByte((v >> 0) & 255)
            };
        }

        public void setPercent(int d)
        {
            if (0 == m_style)
                return;
            Storyboard story = (Storyboard)this.Resources["fillstoryboard"];
            var keyframeanimation = (DoubleAnimationUsingKeyFrames)story.Children[0];
            keyframeanimation.KeyFrames[1].Value = d * 3.6;
            story.Begin();
        }
        #endregion




        private void CicleBarControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_style != 1)
            {
                Storyboard sb = (Storyboard)this.Resources["mainstoryboard"];
                sb.Begin();

                if (0 == m_style)
                {
                    this.ShowLabel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.ShowLabel.Visibility = Visibility.Visible;
                }

            }
            else
            {
                Storyboard sb1 = (Storyboard)this.Resources["mainstoryboard"];
                sb1.Stop();
                this.ShowLabel.Visibility = Visibility.Visible;
            }



        }

        private void Storyboard_Completed(object sender, System.EventArgs e)
        {


            //动画结束后
            var story = (Storyboard)this.Resources["fillstoryboard"];
            var keyframeanimation = (DoubleAnimationUsingKeyFrames)story.Children[0];
            keyframeanimation.KeyFrames[0].Value = keyframeanimation.KeyFrames[1].Value;

        }




    }
}
