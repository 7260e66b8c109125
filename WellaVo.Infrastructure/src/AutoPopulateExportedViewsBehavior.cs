/*
 * Fills a Prism region with views exported through MEF: each view's export metadata carries a
 * RegionName, and a behavior attached to the region imports all such exports and adds those whose
 * RegionName equals the region's name. Adding runs both when MEF sets or recomposes the imports
 * and when the behavior attaches to its region; Region stays null until attachment, so the call
 * made on import does nothing before then.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace WellaVo.Infrastructure
{
    // ======================================================================================================================
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(AutoPopulateExportedViewsBehavior))]
    public class AutoPopulateExportedViewsBehavior : RegionBehavior, IPartImportsSatisfiedNotification
    // ======================================================================================================================
    {
        /// <summary>
        /// Each entry pairs a view, created only when Value is first read, with its region
        /// metadata; because recomposition is allowed, MEF may replace this array later, which runs
        /// OnImportsSatisfied again.
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        public Lazy<object, IViewRegionRegistration>[] RegisteredViews { get; set; }

        // ==================================
        public void OnImportsSatisfied()
        // ==================================
        {
            AddRegisteredViews();
        }

        // ==============================
        protected override void OnAttach()
        // ==============================
        {
            AddRegisteredViews();
        }

        // ==============================
        private void AddRegisteredViews()
        // ==============================
        {
            if (Region != null)
            {
                foreach (var v in RegisteredViews)
                {
                    // Only views whose RegionName matches exactly are created here; views meant
                    // for other regions stay uncreated.
                    if (v.Metadata.RegionName == Region.Name)
                    {
                        var view = v.Value;
                        // The Contains check keeps a view from being added twice when both
                        // OnAttach and a later import notification go over the same exports.
                        if (!Region.Views.Contains(view))
                        {
                            Region.Add(view);
                        }
                    }
                }
            }
        }
    }


    // ------------------------------------------------------------------------------------
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]       
    // ------------------------------------------------------------------------------------
    public sealed class ViewExportAttribute : ExportAttribute, IViewRegionRegistration  
    // ------------------------------------------------------------------------------------
    {
        // ===============================
        public ViewExportAttribute() 
        // ===============================
            : base(typeof(object))
        {
        }

        // =============================================
        public ViewExportAttribute(string viewName)
        // =============================================
            : base(viewName, typeof(object))
        {
        }

        /// <summary>
        /// Returns the contract name passed to the constructor.
        /// </summary>
        public string ViewName
        {
            get { return base.ContractName; }
        }

        public string RegionName { get; set; }
    }
}
