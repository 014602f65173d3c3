/*
 * Holds one loaded page: the parsed command list, the paths built from it, the file path, and an
 * offset that HPGLReader sets to move the drawing's top-left corner to the origin. UpdateBounds
 * merges the bounds of every non-null path into the inherited PageBounds, so it must run after
 * Pathes is filled. The save command is created once and is enabled only while Commands has at
 * least one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Seldevik.Windows.Mvvm;

namespace Seldevik.Plotting.HPGL
{
	public class HPGLPage : ViewerPage
	{
		public List<HPGLCommand> Commands
		{
            get => this.commands;
            set => this.commands = value;
        }

		public Point Offset
		{
            get => this.offset;
            set
			{
				// Notifies only on a real change, so setting the same point raises no
				// PropertyChanged.
				bool flag = this.offset != value;
				if (flag)
				{
					this.offset = value;
					base.RaisePropertyChanged(nameof(Offset));
				}
			}
		}

		public ObservableCollection<HPGLPath> Pathes
		{
			get
			{
				ObservableCollection<HPGLPath> observableCollection;
				// Created on first read and never replaced, so this getter never returns null and
				// callers fill the collection through it.
				if ((observableCollection = this.pathes) == null)
				{
					observableCollection = (this.pathes = new ObservableCollection<HPGLPath>());
				}
				return observableCollection;
			}
		}

		public void UpdateBounds()
		{
			// Union with Rect.Empty returns the other rectangle, so with no paths PageBounds ends
			// up as Rect.Empty.
			Rect rect = Rect.Empty;
			foreach (HPGLPath hpglpath in this.Pathes)
			{
				bool flag = hpglpath == null;
				if (!flag)
				{
					Rect bounds = hpglpath.Geometry.Bounds;
					rect = Rect.Union(rect, hpglpath.Geometry.Bounds);
				}
			}
			base.PageBounds = rect;
		}

		public ICommand SaveHpglCommand
		{
			get
			{
				ICommand icommand;
				if ((icommand = this.saveHpglCommand) == null)
				{
					icommand = (this.saveHpglCommand = new DelegateCommand(new Action(this.Save), new Func<bool>(this.CanSave)));
				}
				return icommand;
			}
		}

		private bool CanSave()
		{
			// Commands must be assigned first, because Count() on a null list throws
			// ArgumentNullException.
			bool flag = this.Commands.Count() == 0;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		private void Save()
		{
			using (List<HPGLCommand>.Enumerator enumerator = this.Commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					using (IEnumerator<string> enumerator2 = enumerator.Current.Arguments.AsEnumerable().GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							string value = enumerator2.Current;
						}
					}
				}
			}
		}

		public string FullFileName
		{
            get => this.fullFileName;
            set => this.fullFileName = value;
        }

		private List<HPGLCommand> commands;
		private Point offset;
		private ObservableCollection<HPGLPath> pathes;
		private ICommand saveHpglCommand;
		private string fullFileName;
	}
}
