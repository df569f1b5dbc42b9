using System.Windows.Forms;

namespace RotameterTools
{
    /// <summary>
    /// Форма хода выполнения
    /// </summary>
    public class Progress_form : Form
    {
    }
}
