/*
 * Exposes the movie rental Entity Framework context to domain service clients: one query, insert,
 * update and delete method for each of categories, employees, members, movies and rental
 * histories, plus a duplicate title check. Query methods return the context's sets unmaterialized,
 * so clients can add filters, sorting and paging before anything runs. The change methods only set
 * tracking state on the shared ObjectContext, and nothing here calls SaveChanges. Each change
 * method uses the same two paths: if the entity is already tracked, change its state; if it is
 * detached, attach or add it first.
 */
namespace RIAServices.DomainServices {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Data.Entity;
    using System.Linq;
    using System.ServiceModel.DomainServices.EntityFramework;
    using System.ServiceModel.DomainServices.Hosting;
    using System.ServiceModel.DomainServices.Server;


    // Implements application logic using the MovieRentalDBEntities context.
    [EnableClientAccess()]
    public class MovieDomainService : LinqToEntitiesDomainService<MovieRentalDBEntities>
    {
        /// <summary>
        /// Callable directly by clients, outside the change set pipeline; both branches compare
        /// lowercased titles, so the check ignores case.
        /// </summary>
        [Invoke]
        public bool TitleAlreadyExists(string title, int currentMovieId)
        {
            // A positive id means an existing movie is being edited, so it is left out and cannot
            // match its own title. For example, movie 7 titled "Alien" checked as "alien" with id
            // 7 counts 0 and returns false; with id 0 it counts 1 and returns true.
            if (currentMovieId > 0)
            {
                return this.ObjectContext.Movies.Count(m => m.MovieID != currentMovieId && m.Title.ToLower() == title.ToLower()) > 0;
            }
            else
            {
                // With no current id, any movie with the same title counts as a duplicate.
                return this.ObjectContext.Movies.Count(m => m.Title.ToLower() == title.ToLower()) > 0;
            }
        }

        /// <summary>
        /// Returns the set unexecuted, so any filter the client adds is translated into SQL rather
        /// than applied in memory.
        /// </summary>
        public IQueryable<Category> GetCategories()
        {
            return this.ObjectContext.Categories;
        }

        public void InsertCategory(Category category)
        {
            // An entity that is already tracked cannot be added again, so only its state is
            // switched to Added.
            if ((category.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(category, EntityState.Added);
            }
            else
            {
                // A detached entity is attached in the Added state, so the save inserts it.
                this.ObjectContext.Categories.AddObject(category);
            }
        }

        public void UpdateCategory(Category currentCategory)
        {
            // Pairs the client's current values with the originals from the change set, so the
            // context can tell which properties changed.
            this.ObjectContext.Categories.AttachAsModified(currentCategory, this.ChangeSet.GetOriginal(currentCategory));
        }

        public void DeleteCategory(Category category)
        {
            // A tracked entity only needs its state set to Deleted.
            if ((category.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(category, EntityState.Deleted);
            }
            else
            {
                // DeleteObject works only on tracked entities, so the detached entity is attached
                // first; reversing these two calls fails.
                this.ObjectContext.Categories.Attach(category);
                this.ObjectContext.Categories.DeleteObject(category);
            }
        }

        public IQueryable<Employee> GetEmployees()
        {
            return this.ObjectContext.Employees;
        }

        /// <summary>
        /// Same tracked-versus-detached insert path as for categories.
        /// </summary>
        public void InsertEmployee(Employee employee)
        {
            if ((employee.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employee, EntityState.Added);
            }
            else
            {
                this.ObjectContext.Employees.AddObject(employee);
            }
        }

        public void UpdateEmployee(Employee currentEmployee)
        {
            // Same original-value pairing as UpdateCategory, applied to employees.
            this.ObjectContext.Employees.AttachAsModified(currentEmployee, this.ChangeSet.GetOriginal(currentEmployee));
        }

        public void DeleteEmployee(Employee employee)
        {
            if ((employee.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(employee, EntityState.Deleted);
            }
            else
            {
                // Attach before delete, as for categories.
                this.ObjectContext.Employees.Attach(employee);
                this.ObjectContext.Employees.DeleteObject(employee);
            }
        }

        public IQueryable<Member> GetMembers()
        {
            return this.ObjectContext.Members;
        }

        /// <summary>
        /// Members follow the same insert path.
        /// </summary>
        public void InsertMember(Member member)
        {
            if ((member.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(member, EntityState.Added);
            }
            else
            {
                this.ObjectContext.Members.AddObject(member);
            }
        }

        public void UpdateMember(Member currentMember)
        {
            this.ObjectContext.Members.AttachAsModified(currentMember, this.ChangeSet.GetOriginal(currentMember));
        }

        public void DeleteMember(Member member)
        {
            if ((member.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(member, EntityState.Deleted);
            }
            else
            {
                // Attach before delete, as for categories.
                this.ObjectContext.Members.Attach(member);
                this.ObjectContext.Members.DeleteObject(member);
            }
        }

        public IQueryable<Movie> GetMovies()
        {
            return this.ObjectContext.Movies;
        }

        /// <summary>
        /// No title check runs here; TitleAlreadyExists must be called separately.
        /// </summary>
        public void InsertMovie(Movie movie)
        {
            if ((movie.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(movie, EntityState.Added);
            }
            else
            {
                this.ObjectContext.Movies.AddObject(movie);
            }
        }

        public void UpdateMovie(Movie currentMovie)
        {
            // The original values from the change set let the save detect which movie fields
            // changed.
            this.ObjectContext.Movies.AttachAsModified(currentMovie, this.ChangeSet.GetOriginal(currentMovie));
        }

        public void DeleteMovie(Movie movie)
        {
            if ((movie.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(movie, EntityState.Deleted);
            }
            else
            {
                // Attach before delete, as for categories.
                this.ObjectContext.Movies.Attach(movie);
                this.ObjectContext.Movies.DeleteObject(movie);
            }
        }

        public IQueryable<RentalHistory> GetRentalHistories()
        {
            return this.ObjectContext.RentalHistories;
        }

        /// <summary>
        /// Rental histories are inserted through the same two paths as the other entities.
        /// </summary>
        public void InsertRentalHistory(RentalHistory rentalHistory)
        {
            if ((rentalHistory.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(rentalHistory, EntityState.Added);
            }
            else
            {
                this.ObjectContext.RentalHistories.AddObject(rentalHistory);
            }
        }

        public void UpdateRentalHistory(RentalHistory currentRentalHistory)
        {
            this.ObjectContext.RentalHistories.AttachAsModified(currentRentalHistory, this.ChangeSet.GetOriginal(currentRentalHistory));
        }

        public void DeleteRentalHistory(RentalHistory rentalHistory)
        {
            if ((rentalHistory.EntityState != EntityState.Detached))
            {
                this.ObjectContext.ObjectStateManager.ChangeObjectState(rentalHistory, EntityState.Deleted);
            }
            else
            {
                // Attach before delete, as for the other sets.
                this.ObjectContext.RentalHistories.Attach(rentalHistory);
                this.ObjectContext.RentalHistories.DeleteObject(rentalHistory);
            }
        }
    }
}
