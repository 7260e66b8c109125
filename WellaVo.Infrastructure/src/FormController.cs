/*
 * Opens an entity form as a modal window and wires it to its view model. Each constructor resolves
 * the window through the service locator, hands the view model a database context, the entity or
 * its id, the data action and extra parameters, and then initializes it. A top-level form gets a
 * new context that ShowDialog disposes after the window closes, while a detail form reuses its
 * master's context and leaves it open. The window closes either on its own or when the view model
 * publishes a FormCloseRequestEvent, and both paths reset PaneViewModelBase.StopRefresh for
 * top-level forms.
 */
using System.Linq.Expressions;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.Persistence;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Omu.ValueInjecter;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Carries the view model whose form should close; each controller reacts only to its own view
    /// model.
    /// </summary>
    public class FormCloseRequestEvent<T> :
        Microsoft.Practices.Prism.PubSubEvents.PubSubEvent<FormViewModelBase<T>>
    {
    }

    public class FormController<TEntity, TForm>
    {
        private object form;
        private FormViewModelBase<TEntity> viewModel;
        private WellaVoDbContext dbContext;

        private readonly bool isDetailForm;

        /// <summary>
        /// Set from the view model's ReturnValue once ShowDialog returns.
        /// </summary>
        public object FormReturnValue { get; set; }

        // -----------------------------------------------------------------------------
        public FormController(TEntity editObject, DataAction dataAction, WellaVoDbContext masterDbContext = null,
            params object[] parameters)
        // -----------------------------------------------------------------------------
        {
            isDetailForm = masterDbContext != null;

            dbContext = isDetailForm ? masterDbContext : new WellaVoDbContext();
            form = ServiceLocator.Current.GetInstance<TForm>() as BaseWindow;
            if (dataAction == DataAction.Delete)
            {
                ((dynamic)form).DisableControls();
            }

            // The window is reached through dynamic, so it must expose a ViewModel property whose
            // value derives from FormViewModelBase<TEntity>, or the cast below throws.
            var viewModelType = ((dynamic)form).ViewModel;
            viewModel = (FormViewModelBase<TEntity>)viewModelType;
            viewModel.DbContext = dbContext;
            viewModel.EditObject = editObject;
            viewModel.DataAction = dataAction;
            viewModel.Parameters = parameters;

            if (editObject != null)
            {
                try
                {
                    // Keeps a ValueInjecter copy of the entity's values taken before editing;
                    // TEntity needs a public parameterless constructor, and a failure here does
                    // not stop the form from opening.
                    viewModel.RestoreObject = Activator.CreateInstance<TEntity>();
                    viewModel.UseRestoreObject = true; // damit ValueInjecter greift
                    viewModel.RestoreObject.InjectFrom(editObject);
                }
                catch (Exception)
                {
                }

            }

            viewModel.InitModel();
            viewModel.RefreshAll();
            viewModel.CheckForMandatoryData();

            (form as RadWindow).Closed += FormClosed;
            var aggregator = ServiceLocator.Current.GetInstance<Microsoft.Practices.Prism.PubSubEvents.IEventAggregator>();
            // The subscription holds only a weak reference to this controller, runs on the UI
            // thread and filters by view model, so a close request for another form of the same
            // entity type is ignored.
            aggregator.GetEvent<FormCloseRequestEvent<TEntity>>().Subscribe(DialogCloseRequest,
                Microsoft.Practices.Prism.PubSubEvents.ThreadOption.UIThread, false, x => x.Equals(viewModel));
        }

        // -----------------------------------------------------------------------------
        // Called without arguments it opens a new record; without a master context the form
        // owns its own.
        public FormController(int objectId = 0, DataAction dataAction = DataAction.Create, WellaVoDbContext masterDbContext = null,
            params object[] parameters)
        // -----------------------------------------------------------------------------
        {
            isDetailForm = masterDbContext != null;

            dbContext = isDetailForm ? masterDbContext : new WellaVoDbContext();
            form = ServiceLocator.Current.GetInstance<TForm>() as BaseWindow;
            if (form == null)
            {
                // Windows that are not a BaseWindow are accepted here as a plain RadWindow.
                form = ServiceLocator.Current.GetInstance<TForm>() as RadWindow;

            }
            if (dataAction == DataAction.Delete)
            {
                ((dynamic)form).DisableControls();
            }
            viewModel = (FormViewModelBase<TEntity>)((dynamic)form).ViewModel;
            viewModel.DbContext = dbContext;
            viewModel.EditObjectId = objectId;
            viewModel.DataAction = dataAction;
            viewModel.Parameters = parameters;

            viewModel.InitModel();
            viewModel.RefreshAll();
            viewModel.CheckForMandatoryData();

            (form as RadWindow).Closed += FormClosed;
            var aggregator = ServiceLocator.Current.GetInstance<Microsoft.Practices.Prism.PubSubEvents.IEventAggregator>();
            aggregator.GetEvent<FormCloseRequestEvent<TEntity>>().Subscribe(DialogCloseRequest,
                Microsoft.Practices.Prism.PubSubEvents.ThreadOption.UIThread, false, x => x.Equals(viewModel));
        }

        // -----------------------
        public bool ShowDialog()
        // -----------------------
        {
            // The shared static flag stays set while a top-level dialog is open and is reset when
            // it closes.
            if (!isDetailForm) PaneViewModelBase.StopRefresh = true;

            // The owner is the first window in the application's window list.
            var owningWindow = Application.Current.Windows;

            ((dynamic)form).Owner = owningWindow[0];
            ((dynamic)form).ShowDialog();
            NotificationService.CloseAllNotifications();
            // A detail form's context belongs to its master and stays open.
            if (!isDetailForm) dbContext.Dispose();
            FormReturnValue = viewModel.ReturnValue;

            return viewModel.DialogResult;
        }

        // ====================================================
        private void DialogCloseRequest(FormViewModelBase<TEntity> model)
        // ====================================================
        {
            if (!isDetailForm) PaneViewModelBase.StopRefresh = false;
            ((dynamic)form).Close();
            System.GC.Collect();
        }

        // ==================================================================
        private void FormClosed(object sender, WindowClosedEventArgs e)
        // ==================================================================
        {
            if (!isDetailForm) PaneViewModelBase.StopRefresh = false;
            // Only a detail form whose dialog result is false runs CancelChanges; a top-level
            // form's context is disposed in ShowDialog instead.
            if (!viewModel.DialogResult && viewModel.IsDetail)
            {
                viewModel.CancelChanges();
            }
            GC.Collect();
        }
    }
}
