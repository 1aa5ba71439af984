/*
 * A dialog frame whose bindings resolve against the object returned by
 * BlockingDialogViewModelContainer.Instance.
 */
namespace Melvitia.Turtle.Main.Views.DialogViews
{
    using Containers;

    internal class BlockingDialogView : DialogView
    {
        public BlockingDialogView()
            => this.DataContext = BlockingDialogViewModelContainer.Instance;
    }
}
