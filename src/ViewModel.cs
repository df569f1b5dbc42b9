using System.Drawing;
using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Вывод сообщений в терминал главной формы
    /// </summary>
    public static class ViewModel
    {
        /// <summary>
        /// Строка целиком: зеленая с " ...OK" при успехе, красная при ошибке
        /// </summary>
        public static void WriteTerminal(RichTextBox terminal, string text, bool status)
        {
            Append(terminal, text + (status ? " ...OK" : "") + "\n", status ? Color.Green : Color.Red);
        }

        /// <summary>
        /// Начало строки, результат допишет WriteTerminal_status
        /// </summary>
        public static void WriteTerminal_string(RichTextBox terminal, string text)
        {
            Append(terminal, text, Color.Black);
        }

        /// <summary>
        /// Завершение строки результатом
        /// </summary>
        public static void WriteTerminal_status(RichTextBox terminal, bool status)
        {
            Append(terminal, status ? " ...OK\n" : " ...Ошибка!\n", status ? Color.Green : Color.Red);
        }

        private static void Append(RichTextBox terminal, string text, Color color)
        {
            int start = terminal.TextLength;
            terminal.AppendText(text);
            terminal.Select(start, terminal.TextLength - start);
            terminal.SelectionColor = color;
            terminal.Select(terminal.TextLength, 0);
            terminal.ScrollToCaret();
        }
    }
}
