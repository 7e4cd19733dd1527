/*
 * Provides the MVVM plumbing used by the view models: a base class that raises PropertyChanged, a
 * command that wraps delegates, and the dialog service interfaces, plus small shared enums.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Aspen.Mvvm.Domain
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Bindings refresh only when this string equals the property's name exactly, because
            // callers pass names as literals.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<bool> canExecute;

        /// <summary>
        /// Adapts a parameterless action by discarding the command parameter.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute = null) : this(parameter => execute(), canExecute)
        {
        }

        public RelayCommand(Action<object> execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are forwarded to CommandManager.RequerySuggested rather than stored, so WPF
            // re-queries CanExecute on its own, for example after user input.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// A null canExecute means the command is always enabled. The parameter is never passed to
        /// canExecute.
        /// </summary>
        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        /// <summary>
        /// The parameter is passed through unchanged. The Action overload ignores it.
        /// </summary>
        public void Execute(object parameter) => execute(parameter);
    }

    public interface IModel
    {
        object SubContext { get; set; }
    }

    public interface IDialogService
    {
        Window Owner { get; set; }
        void Show(string message);
    }

    public interface IDLGService
    {
        MessageBoxResult Show(string message, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage);
        string ShowOpenFileDialog(string Filter, string Title, bool CheckFileExists = true, int FilterIndex = 1, string InitialDirectory = null);
        string ShowSaveFileDialog(string Filter, string Title, bool OverwritePrompt = true);
        void ShowAbout();
        void ShowWaitDialog(bool bShow);
        bool ShowDialog(object ViewModel, Aspen.Mvvm.ViewModel.DialogID dialogID);
    }

    public enum ImageFormat
    {
        Unknown,
        BMP,
        JPEG,
        PNG,
    }

    public enum MainWindowCurrentContext
    {
        MainPage,
    }

    /// <summary>
    /// Settings of one symbology, keyed by name in CortexToolsSingleton.SymbologiesDictionary.
    /// </summary>
    public class DP8200SymbologyProp
    {
    }
}

namespace Aspen.Mvvm.Model
{
    using Aspen.Mvvm.Domain;

    public class ListViewItem : IModel
    {
        public object SubContext { get; set; }
    }
}
