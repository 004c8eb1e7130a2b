using System.Windows;

namespace Versiculos
{
	/// <summary>
	/// Lógica de interacción para Application.xaml
	/// </summary>
	public partial class App : Application
	{
	}
}
