/*
 * Backs the create, edit and delete dialog for a position. InitModel loads every position into the
 * context and either creates a new one or picks the one matching EditObjectId from the local
 * cache. SaveChanges adds or removes it according to DataAction before the base save.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
	/// <summary>
	/// MVVM модель формы Должность
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PositionFormViewModel : FormViewModelBase<Position>
	{
		public override void InitModel()
		{
			DbContext.Position.Load();

			IsDetail = false;
			DialogResult = false;

			if (DataAction == DataAction.New)
			{
				EditObject = new Position();
			}
			else
			{
				// Single throws if no loaded position has this id.
				EditObject = this.DbContext.Position.Local.Single(x => x.Id == this.EditObjectId);
			}
		}

		public override void SaveChanges()
		{
			switch (DataAction)
			{
				case DataAction.New:
					DbContext.Position.Add(this.EditObject);
					break;

				case DataAction.Delete:
					DbContext.Position.Remove(this.EditObject);
					break;
			}

			base.SaveChanges();
		}

		protected override Boolean IsModelValid()
		{
			// Entity validation must pass and the base DisableSave(false) check must return false.
			return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid
				&& !this.DisableSave(false);
		}
	}
}
