/*
 * Generates a numeric captcha and renders it as a PNG. GetValidateCode creates the digit string
 * and stores it in _displayNumber, and ImageToByte draws that stored string. ImageToByte must be
 * called after GetValidateCode; otherwise _displayNumber is null and reading its Length throws.
 * CreateValidateCode can also be called alone, and it does not touch the field.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace SSC.Entity.Common
{
    public class ValidateCode
    {
        //默认验证码显示5个字符
        private int _numberLength = 5;
        /// <summary>
        /// This holds the last code from GetValidateCode and is the only input ImageToByte draws.
        /// </summary>
        private string _displayNumber;

        /// <summary>
        /// 创建验证码
        /// </summary>
        public string CreateValidateCode(int length = 5)
        {
            string s = string.Empty;
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < length; i++)
                {
                    do
                    {
                        rng.GetBytes(buffer);
                    } while (buffer[0] >= 250);
                    s += (buffer[0] % 10).ToString();
                }
            }
            return s;
        }

        /// <summary>
        /// This always produces _numberLength (five) digits and replaces any previously stored
        /// code.
        /// </summary>
        public string GetValidateCode()
        {
            _displayNumber = CreateValidateCode(_numberLength);
            return _displayNumber;
        }

        /// <summary>
        /// 生成一个随机颜色
        /// </summary>
        /// <returns></returns>
        private Color GetRandomColor()
        {
            // A new Random is seeded from the clock on each call. The 20 ms sleep shifts the seed
            // for the next call, at the cost of at least 20 ms per drawn character.
            Random RandomNum_First = new Random();
            //  避免生成同意颜色，停止20ms
            Thread.Sleep(20);
            switch (RandomNum_First.Next(0, 8))
            {
                case 0:
                    return Color.Black;
                case 1:
                    return Color.Red;
                case 2:
                    return Color.Green;
                case 3:
                    return Color.Blue;
                case 4:
                    return Color.Pink;
                case 5:
                    return Color.BlueViolet;
                case 6:
                    return Color.Salmon;
                case 7:
                    return Color.Orange;
                default:
                    return Color.Red;
            }
        }


        /// <summary>
        /// 获取验证码图片
        /// </summary>
        /// <returns>验证码图片</returns>
        public byte[] ImageToByte()
        {
            //验证码图片宽度 验证码显示数*13
            int ImageWidth = _displayNumber.Length * 13;
            //创建画布
            Bitmap img = new Bitmap(ImageWidth, 20);
            //获得画笔
            Graphics g = Graphics.FromImage(img);
            //先用白色填充整个图片
            g.Clear(Color.White);
            //绘制边框
            Pen border = new Pen(Color.LightGray, 1);
            // The width is 13 px per character, so five digits make a 65 × 20 image. The border is
            // drawn at width − 1 and height − 1 so the one-pixel outline stays inside the bitmap.
            g.DrawRectangle(border, 0, 0, ImageWidth - 1, (20 - 1));
            //设置输入字体样式
            Font ft = new Font("Arial", 10);
            Random RandomNum_First = new Random();
            //输出数字
            for (int i = 0; i < _displayNumber.Length; i++)
            {
                String fstr = _displayNumber.Substring(i, 1);
                //颜色数组随机使用
                Brush newBrush = new SolidBrush(GetRandomColor());
                // Each glyph starts at its 13 px slot plus 1, with 0–2 px of random offset on each
                // axis from Next(3).
                Point thePos = new Point((i * 13) + 1 + RandomNum_First.Next(3), 1 + RandomNum_First.Next(3));
                g.DrawString(fstr, ft, newBrush, thePos);
                newBrush.Dispose();
            }
            //图象保存到MemoryStream中
            MemoryStream ms = new MemoryStream();
            img.Save(ms, ImageFormat.Png);
            //释放画布
            byte[] imgdata = ms.ToArray();
            // The bytes were already copied out with ToArray, so every drawing object and the
            // stream can be disposed before returning.
            g.Dispose();
            border.Dispose();
            ft.Dispose();
            img.Dispose();
            ms.Dispose();
            return imgdata;
        }
    }
}
